// Stand-in for the engineering tool's project model (a host program that is not rebuilt here).
// The host (the example program, a test) puts the open project's units into
// EntityProvider.ProjectUnitList; the UnitConfig element hands them on as they are.
#region Using Directives
using System;
using System.Collections.Generic;

using Mileria.GXW3.Entity.Managed.Base.Product;
using Mileria.GXW3.Entity.Managed.Framework;
#endregion Using Directives

namespace Mileria.GXW3.Entity.Managed
{
    /// <summary>
    /// 要素の種別
    /// </summary>
    public enum Types
    {
        UnitConfig,
    }

    /// <summary>
    /// 開いているプロジェクトへの入口
    /// </summary>
    public class EntityProvider : IDisposable
    {
        /// <summary>
        /// 開いているプロジェクトのユニット（ホストが設定する）
        /// </summary>
        public static List<ST_PROFILE_UNIT_INFO> ProjectUnitList = new List<ST_PROFILE_UNIT_INFO>();

        /// <summary>
        /// ルートを名前で取得する（"Product"のみ）
        /// </summary>
        public IRoot FindRoot(string szRootName)
        {
            if ("Product" != szRootName)
            {
                return null;
            }
            return new ProductRoot();
        }

        /// <summary>
        /// 解放する（保持するものはない）
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// プロジェクトのルート
    /// </summary>
    internal class ProductRoot : IRoot
    {
        /// <summary>
        /// 種別の最初の要素を取得する
        /// </summary>
        public IElement FindFirstDescendant(Types type)
        {
            return new UnitConfig();
        }
    }

    /// <summary>
    /// ユニット構成要素
    /// </summary>
    internal class UnitConfig : IElement, IUnitConfig
    {
        /// <summary>
        /// プロジェクトのユニット情報を追加する
        /// </summary>
        public bool GetProfileUnitInfo(ref List<ST_PROFILE_UNIT_INFO> profileUnitList)
        {
            profileUnitList.AddRange(EntityProvider.ProjectUnitList);
            return true;
        }
    }
}

namespace Mileria.GXW3.Entity.Managed.Framework
{
    /// <summary>
    /// プロジェクトの要素
    /// </summary>
    public interface IElement
    {
    }

    /// <summary>
    /// プロジェクトのルート
    /// </summary>
    public interface IRoot
    {
        IElement FindFirstDescendant(Types type);
    }
}

namespace Mileria.GXW3.Entity.Managed.Base.Product
{
    /// <summary>
    /// ユニットの型名とプロファイルのパス
    /// </summary>
    public struct ST_PROFILE_UNIT_INFO
    {
        public string szTypeName;
        public string szProfileXml;
    }

    /// <summary>
    /// ユニット構成
    /// </summary>
    public interface IUnitConfig
    {
        bool GetProfileUnitInfo(ref List<ST_PROFILE_UNIT_INFO> profileUnitList);
    }
}
