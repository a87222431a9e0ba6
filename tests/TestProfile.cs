#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;

using Mileria.GXW3.Entity.Managed;
using Mileria.GXW3.Entity.Managed.Base.Product;
using Xunit;
#endregion Using Directives

// The project stand-in holds one static unit list, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Managed.UnitToolGroup.ProfileAccess.Tests
{
    /// <summary>
    /// Puts one unit into the project stand-in, as the host does, and opens it.
    /// </summary>
    internal static class TestProfile
    {
        internal const string TYPE_NAME = "TEST-UNIT";

        /// <summary>
        /// The open project holds one unit of TYPE_NAME whose profile is Profiles/szFileName.
        /// </summary>
        internal static ProfileAccessor CreateAccessor(string szFileName)
        {
            ST_PROFILE_UNIT_INFO unit = new ST_PROFILE_UNIT_INFO();
            unit.szTypeName = TYPE_NAME;
            unit.szProfileXml = Path.Combine(AppContext.BaseDirectory, "Profiles", szFileName);
            EntityProvider.ProjectUnitList = new List<ST_PROFILE_UNIT_INFO> { unit };
            return new ProfileAccessor();
        }

        /// <summary>
        /// Opens Profiles/szFileName and checks that Initialize succeeds.
        /// </summary>
        internal static ProfileAccessor Open(string szFileName)
        {
            ProfileAccessor accessor = CreateAccessor(szFileName);
            Assert.True(accessor.Initialize(TYPE_NAME));
            return accessor;
        }
    }
}
