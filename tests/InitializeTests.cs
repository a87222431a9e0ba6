/*
 * Checks that Initialize reads the unit's channel count, that it fails for an unknown type name or
 * a profile without the device section, and that Dispose works after a failed Initialize.
 */
#region Using Directives
using Xunit;
#endregion Using Directives

namespace Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Managed.UnitToolGroup.ProfileAccess.Tests
{
    /// <summary>
    /// Initialize, GetChannelCount and Dispose.
    /// </summary>
    public class InitializeTests
    {
        [Fact]
        public void Initialize_ReadsTheChannelCountOfTheUnitsProfile()
        {
            // Unit2ch names its CH parallel section "ParallelSection2", after a "SLOT" one.
            using (ProfileAccessor accessor = TestProfile.Open("Unit2ch.xml"))
            {
                int chCount = 0;
                Assert.True(accessor.GetChannelCount(ref chCount));
                // Unit2ch is expected to give 2 channels and Unit4ch 4, so the count comes from
                // each profile rather than from a fixed value.
                Assert.Equal(2, chCount);
            }
            using (ProfileAccessor accessor = TestProfile.Open("Unit4ch.xml"))
            {
                int chCount = 0;
                Assert.True(accessor.GetChannelCount(ref chCount));
                Assert.Equal(4, chCount);
            }
        }

        [Fact]
        public void Initialize_FailsForATypeNameThatNoUnitHas()
        {
            using (ProfileAccessor accessor = TestProfile.CreateAccessor("Unit2ch.xml"))
            {
                // CreateAccessor is followed by an explicit Initialize here, so the failure of
                // this call is what gets tested.
                Assert.False(accessor.Initialize("OTHER-UNIT"));
            }
        }

        [Fact]
        public void Initialize_FailsWithoutDeviceSec_AndDisposeStillWorks()
        {
            ProfileAccessor accessor = TestProfile.CreateAccessor("NoDeviceSec.xml");
            Assert.False(accessor.Initialize(TestProfile.TYPE_NAME));
            // Dispose is called directly, without using, right after the failed Initialize; the
            // test passes only if it does not throw.
            accessor.Dispose();
        }
    }
}
