// Stand-in for the engineering tool's profile analyzer (not available here): a small working
// replacement that reads a profile XML file from disk into sections, parts, elements (with their
// rows) and items, works out each item's data type, and resolves references by label inside the
// item's own section. The layout it reads is described in README.md.
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
#endregion Using Directives

namespace Mileria.GXW3.Utility.Managed.ProfileAnalyzer
{
    /// <summary>
    /// パート種別（type属性なしは0）
    /// </summary>
    public enum EMSFDEF_PROFILE_PARTTYPE
    {
        EMSFDEF_PROFILE_PARTTYPE_BLOCK_PARAMETER = 1,
        EMSFDEF_PROFILE_PARTTYPE_BLOCK_COMMAND,
        EMSFDEF_PROFILE_PARTTYPE_NAME,
    }

    /// <summary>
    /// アイテム種別。6（デバイス情報の値）と54（条件行の値）は数値で書くので、ここでは使わない
    /// </summary>
    public enum EMSFDEF_PROFILE_ITEMTYPE
    {
        EMSFDEF_PROFILE_ITEMTYPE_NAME = 1,
        EMSFDEF_PROFILE_ITEMTYPE_VALUE,
        EMSFDEF_PROFILE_ITEMTYPE_TEXT_MSG,
        EMSFDEF_PROFILE_ITEMTYPE_TYPE,
        EMSFDEF_PROFILE_ITEMTYPE_ARG,
        EMSFDEF_PROFILE_ITEMTYPE_IFPART = 7,
        EMSFDEF_PROFILE_ITEMTYPE_ENUM,
        EMSFDEF_PROFILE_ITEMTYPE_RANGE,
        EMSFDEF_PROFILE_ITEMTYPE_ENG_UNIT,
        EMSFDEF_PROFILE_ITEMTYPE_COND,
    }

    /// <summary>
    /// アイテムのデータ種別（ただの文字列は0）
    /// </summary>
    public enum EMSFDEF_PROFILE_DATATYPE
    {
        EMSFDEF_PROFILE_DATATYPE_CONDITION_REF = 1,
        EMSFDEF_PROFILE_DATATYPE_ENUM,
        EMSFDEF_PROFILE_DATATYPE_RANGE,
        EMSFDEF_PROFILE_DATATYPE_MULTIPLE,
    }

    /// <summary>
    /// プロファイル全体（Profile要素）
    /// </summary>
    public class ClrMSF_Profile_ProfileData
    {
        private XElement m_Profile;

        public ClrMSF_Profile_ProfileData(string szProfileXmlPath)
        {
            m_Profile = XDocument.Load(szProfileXmlPath).Root;
        }

        /// <summary>
        /// セクションを名前で取得する（なければnull）
        /// </summary>
        public ClrMSF_Profile_SectionInfo Get(string szSectionName)
        {
            if (null == m_Profile)
            {
                return null;
            }
            XElement section = m_Profile.Elements("Section").FirstOrDefault(x => szSectionName == (string)x.Attribute("name"));
            return null == section ? null : new ClrMSF_Profile_SectionInfo(section);
        }

        /// <summary>
        /// 読み込んだプロファイルを解放する
        /// </summary>
        public void Delete()
        {
            m_Profile = null;
        }
    }

    /// <summary>
    /// セクション（Section要素）
    /// </summary>
    public class ClrMSF_Profile_SectionInfo
    {
        private XElement m_Section;

        internal ClrMSF_Profile_SectionInfo(XElement section)
        {
            m_Section = section;
        }

        /// <summary>
        /// 種別が一致するパートを順に追加する
        /// </summary>
        public void Get(uint uiPartType, List<ClrMSF_Profile_PartInfo> partList)
        {
            foreach (XElement part in m_Section.Elements("Part"))
            {
                if (uiPartType == ProfileXml.GetTypeNo(part, "EMSFDEF_PROFILE_PARTTYPE_", typeof(EMSFDEF_PROFILE_PARTTYPE)))
                {
                    partList.Add(new ClrMSF_Profile_PartInfo(part));
                }
            }
        }

        /// <summary>
        /// パートをラベルで取得する（なければnull）
        /// </summary>
        public ClrMSF_Profile_PartInfo Get(string szPartLabel)
        {
            return ProfileXml.FindPart(m_Section, szPartLabel);
        }
    }

    /// <summary>
    /// パート（Part要素）
    /// </summary>
    public class ClrMSF_Profile_PartInfo
    {
        private XElement m_Part;

        internal ClrMSF_Profile_PartInfo(XElement part)
        {
            m_Part = part;
        }

        public string GetPartLabel()
        {
            return (string)m_Part.Attribute("label");
        }

        /// <summary>
        /// 要素を順に追加する
        /// </summary>
        public void Get(List<ClrMSF_Profile_ElemInfo> elemList)
        {
            elemList.AddRange(m_Part.Elements("Elem").Select(x => new ClrMSF_Profile_ElemInfo(x)));
        }

        /// <summary>
        /// 要素をラベルで取得する（なければnull）
        /// </summary>
        public ClrMSF_Profile_ElemInfo Get(string szElemLabel)
        {
            XElement elem = ProfileXml.FindByLabel(m_Part.Elements("Elem"), szElemLabel);
            return null == elem ? null : new ClrMSF_Profile_ElemInfo(elem);
        }
    }

    /// <summary>
    /// 要素（Elem要素）。条件テーブルの行は子のElem要素
    /// </summary>
    public class ClrMSF_Profile_ElemInfo
    {
        private XElement m_Elem;

        internal ClrMSF_Profile_ElemInfo(XElement elem)
        {
            m_Elem = elem;
        }

        public string GetLabel()
        {
            return (string)m_Elem.Attribute("label");
        }

        /// <summary>
        /// 種別が一致する最初のアイテムを取得する（なければnull）
        /// </summary>
        public ClrMSF_Profile_ItemInfo Get(uint uiItemType)
        {
            List<ClrMSF_Profile_ItemInfo> itemList = new List<ClrMSF_Profile_ItemInfo>();
            this.Get(itemList);
            return itemList.FirstOrDefault(x => uiItemType == x.GetItemType());
        }

        /// <summary>
        /// アイテムを順に追加する
        /// </summary>
        public void Get(List<ClrMSF_Profile_ItemInfo> itemList)
        {
            itemList.AddRange(m_Elem.Elements("Item").Select(x => new ClrMSF_Profile_ItemInfo(x, x.Value.Trim())));
        }

        /// <summary>
        /// 行（子の要素）を順に追加する
        /// </summary>
        public void Get(List<ClrMSF_Profile_ElemInfo> rowList)
        {
            rowList.AddRange(m_Elem.Elements("Elem").Select(x => new ClrMSF_Profile_ElemInfo(x)));
        }

        /// <summary>
        /// commif属性が指す通信I/F要素を取得する（なければnull）
        /// </summary>
        public ClrMSF_Profile_ElemInfo GetCommIFRef()
        {
            return ProfileXml.FindElem(m_Elem, (string)m_Elem.Attribute("commif"));
        }

        /// <summary>
        /// GetMultipleDataで得たアイテムを解放する
        /// </summary>
        public static void ReleaseItemArray(List<ClrMSF_Profile_ItemInfo> itemList)
        {
            itemList.Clear();
        }
    }

    /// <summary>
    /// アイテム（Item要素）
    /// </summary>
    public class ClrMSF_Profile_ItemInfo
    {
        private XElement m_Item;
        private string m_szData;

        public ClrMSF_Profile_ItemInfo()
        {
        }

        internal ClrMSF_Profile_ItemInfo(XElement item, string szData)
        {
            m_Item = item;
            m_szData = szData;
        }

        public uint GetItemType()
        {
            return ProfileXml.GetTypeNo(m_Item, "EMSFDEF_PROFILE_ITEMTYPE_", typeof(EMSFDEF_PROFILE_ITEMTYPE));
        }

        public string GetStringData()
        {
            return m_szData;
        }

        public string GetRawData()
        {
            return m_szData;
        }

        /// <summary>
        /// part属性はENUM、elem属性はCONDITION_REF、"[a,b]"・"(a,b)"はRANGE、ほかのカンマ区切りはMULTIPLE、それ以外は0
        /// </summary>
        public uint CheckDataType()
        {
            if (null != m_Item.Attribute("part"))
            {
                return (uint)EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_ENUM;
            }
            if (null != m_Item.Attribute("elem"))
            {
                return (uint)EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_CONDITION_REF;
            }
            if (Regex.IsMatch(m_szData, @"^[\[(][^,]*,[^,]*[\])]$"))
            {
                return (uint)EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_RANGE;
            }
            if (m_szData.Contains(","))
            {
                return (uint)EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_MULTIPLE;
            }
            return 0;
        }

        /// <summary>
        /// elem属性が指す要素を取得する（なければnull）
        /// </summary>
        public ClrMSF_Profile_ElemInfo GetRefElem()
        {
            return ProfileXml.FindElem(m_Item, (string)m_Item.Attribute("elem"));
        }

        /// <summary>
        /// part属性が指すパートを取得する（なければnull）
        /// </summary>
        public ClrMSF_Profile_PartInfo GetRefPart()
        {
            return ProfileXml.FindPart(m_Item.Ancestors("Section").First(), (string)m_Item.Attribute("part"));
        }

        /// <summary>
        /// 列挙の項目を並べたパートを取得する
        /// </summary>
        public ClrMSF_Profile_PartInfo GetEnumData()
        {
            return this.GetRefPart();
        }

        /// <summary>
        /// 条件テーブルの要素を取得し、その行数を返す
        /// </summary>
        public ClrMSF_Profile_ElemInfo GetConditionRefInfo(ref int iElemNum)
        {
            ClrMSF_Profile_ElemInfo elem = this.GetRefElem();
            List<ClrMSF_Profile_ElemInfo> rowList = new List<ClrMSF_Profile_ElemInfo>();
            if (null != elem)
            {
                elem.Get(rowList);
            }
            iElemNum = rowList.Count;
            return elem;
        }

        /// <summary>
        /// カンマ区切りの値を1つずつアイテムにして追加する
        /// </summary>
        public void GetMultipleData(List<ClrMSF_Profile_ItemInfo> itemList)
        {
            itemList.AddRange(m_szData.Split(',').Select(x => new ClrMSF_Profile_ItemInfo(m_Item, x.Trim())));
        }

        /// <summary>
        /// "[a,b]"の最小値aと最大値bを取得する
        /// </summary>
        public ClrMsfProfileRangeData GetRangeData()
        {
            int iComma = m_szData.IndexOf(',');
            ClrMsfProfileRangeData range = new ClrMsfProfileRangeData();
            range.m_szMin = m_szData.Substring(1, iComma - 1).Trim();
            range.m_szMax = m_szData.Substring(iComma + 1, m_szData.Length - iComma - 2).Trim();
            return range;
        }
    }

    /// <summary>
    /// 範囲の最小値・最大値（文字列）
    /// </summary>
    public class ClrMsfProfileRangeData
    {
        internal string m_szMin = "";
        internal string m_szMax = "";

        public string GetMinData()
        {
            return m_szMin;
        }

        public string GetMaxData()
        {
            return m_szMax;
        }
    }

    /// <summary>
    /// プロファイルXMLの共通処理
    /// </summary>
    internal static class ProfileXml
    {
        /// <summary>
        /// type属性（列挙名の短縮形か数値）を数値にする。属性なしは0
        /// </summary>
        internal static uint GetTypeNo(XElement node, string szPrefix, Type enumType)
        {
            string szType = (string)node.Attribute("type");
            uint uiType = 0;
            if (null == szType || uint.TryParse(szType, out uiType))
            {
                return uiType;
            }
            return Convert.ToUInt32(Enum.Parse(enumType, szPrefix + szType));
        }

        internal static XElement FindByLabel(IEnumerable<XElement> nodes, string szLabel)
        {
            return nodes.FirstOrDefault(x => szLabel == (string)x.Attribute("label"));
        }

        /// <summary>
        /// セクションからパートをラベルで探す（なければnull）
        /// </summary>
        internal static ClrMSF_Profile_PartInfo FindPart(XElement section, string szPartLabel)
        {
            XElement part = FindByLabel(section.Elements("Part"), szPartLabel);
            return null == part ? null : new ClrMSF_Profile_PartInfo(part);
        }

        /// <summary>
        /// nodeのセクションのパートから要素をラベルで探す（なければnull）
        /// </summary>
        internal static ClrMSF_Profile_ElemInfo FindElem(XElement node, string szElemLabel)
        {
            XElement elem = FindByLabel(node.Ancestors("Section").First().Elements("Part").Elements("Elem"), szElemLabel);
            return null == elem ? null : new ClrMSF_Profile_ElemInfo(elem);
        }
    }
}
