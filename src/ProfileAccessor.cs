/*
 * Reads a device profile XML and turns parts of it into lookup tables for unit-tool dialogs.
 * Initialize must run first: it asks the product entity tree for the profile list, picks the entry
 * whose type name matches, loads that profile into m_ProfileData, and reads the channel count into
 * m_iCH. The per-channel getters then walk sections named "CH1" up to "CH" plus the count, find a
 * named block-parameter element with GetItemInfo, and branch on that item's data type into enum,
 * range or condition-reference parsers. Range strings such as "[0,100]" become lower and upper
 * bound entries, and "$" references inside them are resolved against other elements of the same
 * channel. Dispose releases the loaded profile data.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;

using Mileria.GXW3.Entity.Managed;
using Mileria.GXW3.Utility.Managed.ProfileAnalyzer;
using Mileria.GXW3.Entity.Managed.Base.Product;
#endregion Using Directives

namespace Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Managed.UnitToolGroup.ProfileAccess
{
    /// <summary>
    /// PLCProfileから指定したパートのデータを取得するクラス
    /// </summary>
    public class ProfileAccessor : IProfileAccessor, IDisposable
    {
        /// <summary>
        /// プロファイルセクション
        ///     デバイス
        /// </summary>
        private const string PROFILE_SECTIONNAME_DEVICE = "DeviceSec";

        /// <summary>
        /// プロファイルセクション
        ///     通信I/F
        /// </summary>
        private const string PROFILE_SECTIONNAME_COMM_IF = "HardwareSec";

        // デバイス情報
        private const string PROFILE_PARTNAME_DEVICEINFO = "DeviceInfo";

        /// <summary>
        /// プロファイルデバイスパート名
        ///     メソッド　ユニット診断
        /// </summary>
        private const string PROFILE_PARTNAME_METHOD_UNITDIAGNOSTIC = "DiagnosticMethod";

        /// <summary>
        /// プロファイルデバイスパート名
        ///     メソッド　ユニットイベント履歴
        /// </summary>
        private const string PROFILE_PARTNAME_METHOD_EVENTHISTORY = "EventHistoryMethod";

        /// <summary>
        /// プロファイルデバイスパート名
        ///     通信命令　ユニット診断
        /// </summary>
        private const string PROFILE_PARTNAME_COMM_IF_COMMAND_UNITDIAGNOSTIC = "P_GetDiagCodeInfo";

        /// <summary>
        /// プロファイルデバイスパート名
        ///     通信命令　ユニットイベント履歴
        /// </summary>
        private const string PROFILE_PARTNAME_COMM_IF_COMMAND_EVENTHISTORY = "P_GetEventCodeInfo";

        /// <summary>
        /// プロファイル要素名
        ///     デバイス情報　パラレルセクション
        /// </summary>
        private const string PROFILE_ELEMNAME_DEVICE_INFO_PARALLELSECTION = "ParallelSection";

        /// <summary>
        /// プロファイル要素名
        ///     通信命令 ユニット診断
        /// </summary>
        private const string PROFILE_ELEMNAME_COMM_IF_COMMAND_UNITDIAGNOSTIC = "GetDiagCodeInfoCommand";

        /// <summary>
        /// プロファイル要素名
        ///     通信命令 ユニットイベント履歴
        /// </summary>
        private const string PROFILE_ELEMNAME_COMM_IF_COMMAND_EVENTHISTORY = "GetEventCodeInfoCommand";

        /// <summary>
        /// プロファイル要素名
        ///     ブロック　コマンド引数　システムエラーコード
        /// </summary>
        private const string PROFILE_ELEMNAME_BLOCK_COMMAND_ARGUMENT_SYSTEM_ERROR = "SystemErrorCode";

        /// <summary>
        /// プロファイル要素名
        ///     ブロック　コマンド引数　システム警告コード
        /// </summary>
        private const string PROFILE_ELEMNAME_BLOCK_COMMAND_ARGUMENT_SYSTEM_WARNING = "SystemWarningCode";

        /// <summary>
        /// プロファイルアイテム種別
        ///     デバイス情報の値
        /// </summary>
        private const uint PROFILE_ITEMTYPE_DEVICE_INFO_VALUE = 6;

        /// <summary>
        /// プロファイルアイテム種別
        ///     条件参照の値
        /// </summary>
        private const uint PROFILE_ITEMTYPE_CONDITION_VALUE = 54;

        // プロファイルパーシングアウトプット結果書式項目ルール
        private const string PROFILE_ERRORCODE_HEX = "0x";
        /// <summary>
        /// The bracket and comma constants split range strings: "[" or "(" opens the lower bound,
        /// "]" or ")" closes the upper one, and "," separates them, so "[0,100]" and "(0,100)" both
        /// yield 0 and 100 but with different compare flags. The dot separates the part name from
        /// the element name inside a "$" reference.
        /// </summary>
        private const string PROFILE_RANGE_MORE = "[";
        private const string PROFILE_RANGE_LESS = "]";
        private const string PROFILE_RANGE_OVER = "(";
        private const string PROFILE_RANGE_UNDER = ")";
        private const string PROFILE_RANGE_COMMA = ",";
        private const string PROFILE_RANGE_DOT = ".";

        #region メンバ変数
        /// <summary>
        /// チャンネル数               
        /// </summary>
        private int m_iCH;
        /// <summary>
        /// プロファイルデータ
        /// </summary>
        private ClrMSF_Profile_ProfileData m_ProfileData;
        #endregion メンバ変数

        #region IProfileAccessor メンバ    
        /// <summary>
        /// プロファイルの初期化
        /// </summary>
        /// <param name="szTypeName">型名</param>
        /// <returns>初期化結果</returns>
        public bool Initialize(string szTypeName)
        {
            // Setup order matters: the profile list must come from the entity tree before a path
            // can be chosen, and the profile object must exist before GetChannelCount reads it.
            // The getters that read the profile dereference m_ProfileData, so they cannot run
            // before this succeeds. Any failing step returns false at once, and m_ProfileData is
            // only assigned once a matching path was found.
            List<ST_PROFILE_UNIT_INFO> profileUnitList = new List<ST_PROFILE_UNIT_INFO>();
            // The empty list created above is replaced through the out parameter;
            // GetProfileUnitInfo returns false when the product tree holds no unit configuration.
            if (!this.GetProfileUnitInfo(out profileUnitList))
            {
                return false;
            }

            string szProfileXmlPath = "";
            if (!this.GetProfilePath(profileUnitList, szTypeName, out szProfileXmlPath))
            {
                return false;
            }
            // The profile object lives as long as this accessor and is released in Dispose through
            // Delete.
            m_ProfileData = new ClrMSF_Profile_ProfileData(szProfileXmlPath);

            //デバイスのチャンネル数の取得
            if (!this.GetChannelCount(ref m_iCH))
            {
                return false;
            }
            // GetChannelCount also returns true when it finds no channel entry, leaving m_iCH at 0
            // for a new accessor, in which case the per-channel getters that use m_iCH return
            // empty lists.
            return true;
        }

        /// <summary>
        /// Profileの情報を削除する
        /// </summary>
        public void Dispose()
        {
            // Delete is called only when Initialize got far enough to create the profile object.
            if (null != m_ProfileData)
            {
                m_ProfileData.Delete();
            }
        }

        #region 2015/7/8 要旨：プロファイル情報取得対応


        /// <summary>
        /// プロファイルユニット情報を取得する
        /// </summary>
        public bool GetProfileUnitInfo(out List<ST_PROFILE_UNIT_INFO> profileUnitList)
        {
            bool ret = false;
            // The out list is a new, empty list before any lookup, so callers get an empty list
            // rather than null when no unit configuration exists.
            profileUnitList = new List<ST_PROFILE_UNIT_INFO>();

            // The provider is disposed at the end of this block; the unit info is copied into
            // profileUnitList while it is still open.
            using (EntityProvider provider = new EntityProvider())
            {
                Mileria.GXW3.Entity.Managed.Framework.IRoot root = provider.FindRoot("Product");
                // The search starts at the root named "Product" and takes the first descendant of
                // the unit-config type; ret stays false when there is none.
                Mileria.GXW3.Entity.Managed.Framework.IElement unitConfig = root.FindFirstDescendant(Types.UnitConfig);
                if (null != unitConfig)
                {
                    Mileria.GXW3.Entity.Managed.Base.Product.IUnitConfig unitProfileConfig = unitConfig as Mileria.GXW3.Entity.Managed.Base.Product.IUnitConfig;
                    // The result is whatever the unit configuration reports when filling the list.
                    ret = unitProfileConfig.GetProfileUnitInfo(ref profileUnitList);
                }
            }
            return ret;
        }

        /// <summary>
        /// プロファイルパスを取得する
        /// </summary>
        /// <param name="profileUnitList">プロファイルユニットリスト</param>
        /// <param name="szTypeName">型名</param>
        /// <param name="szProfileXml">プロファイルのパス(アウトパラメータ)</param>
        public bool GetProfilePath(List<ST_PROFILE_UNIT_INFO> profileUnitList, string szTypeName, out string szProfileXml)
        {
            // szProfileXml is set to an empty string first so the out value is defined on the
            // false path.
            szProfileXml = "";
            // Matching is an exact, case-sensitive comparison of type names; the query is deferred
            // and runs once for Any and again for First.
            IEnumerable<string> filterList =
                    from x in profileUnitList
                    where szTypeName == x.szTypeName
                    select x.szProfileXml;

            if (!filterList.Any())
            {
                return false;
            }
            // When several entries share the type name, the first one in list order wins.
            szProfileXml = filterList.First();

            return true;
        }
        #endregion 2015/7/8 要旨：プロファイル情報取得対応

        /// <summary>
        /// Looks up a section by name, so szCommIF is used as a section name such as "CH1" from the
        /// per-channel getters, collects its parts of partType, and fills elemInfoList from the
        /// first part whose label equals szPartLabel. Returns false when the section is missing or
        /// no part label matches; elemInfoList is only filled on success, and later parts with the
        /// same label are ignored.
        /// </summary>
        public bool GetElemInfo(string szCommIF, string szPartLabel, EMSFDEF_PROFILE_PARTTYPE partType, ref List<ClrMSF_Profile_ElemInfo> elemInfoList)
        {
            //Sectionの指定
            ClrMSF_Profile_SectionInfo sectionInfo = m_ProfileData.Get(szCommIF);
            if (null == sectionInfo)
            {
                return false;
            }

            //Partの指定（特定の段を取得する）
            List<ClrMSF_Profile_PartInfo> partList = new List<ClrMSF_Profile_PartInfo>();
            // The enum is cast to its numeric value because the section lookup takes a uint part
            // type.
            sectionInfo.Get((uint)partType, partList);

            IEnumerable<ClrMSF_Profile_PartInfo> filterList =
                from x in partList
                where szPartLabel == x.GetPartLabel()
                select x;
            
            // An empty part list and a list with no matching label both end here.
            if (!filterList.Any())
            {
                return false;
            }

            ClrMSF_Profile_PartInfo targetPart = filterList.First();

            //elemInfoのデータに値をセットする
            targetPart.Get(elemInfoList);

            return true;
        }

        /// <summary>
        /// Finds, among the block-parameter elements of the named part, the first element that has
        /// a NAME item equal to name, and returns that element's first item of itemType. An element
        /// whose name matches but which lacks itemType does not stop the search; the loop moves on
        /// to later elements. itemInfo is assigned only when true is returned, so callers keep
        /// their own placeholder otherwise.
        /// </summary>
        public bool GetItemInfo(string szCommIF, string szPartLabel, string name,EMSFDEF_PROFILE_ITEMTYPE itemType, ref ClrMSF_Profile_ItemInfo itemInfo)
        {
            // The part type is fixed here: only block-parameter parts are searched, whatever part
            // label the caller gives.
            EMSFDEF_PROFILE_PARTTYPE partType = EMSFDEF_PROFILE_PARTTYPE.EMSFDEF_PROFILE_PARTTYPE_BLOCK_PARAMETER;

            //Elemの取得
            List<ClrMSF_Profile_ElemInfo> elemList = new List<ClrMSF_Profile_ElemInfo>();
            if (!GetElemInfo(szCommIF, szPartLabel, partType, ref elemList))
            {
                return false;
            }

            //Itemの取得
            foreach (ClrMSF_Profile_ElemInfo element in elemList)
            {
                List<ClrMSF_Profile_ItemInfo> itemList = new List<ClrMSF_Profile_ItemInfo>();
                element.Get(itemList);

                // This query only tests whether the element carries the requested name; the
                // matching NAME item itself is not returned.
                IEnumerable<ClrMSF_Profile_ItemInfo> filtered =
                    from item in itemList
                    where (uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_NAME == item.GetItemType()
                    && name == item.GetStringData()
                    select item;

                if (filtered.Any())
                {
                    IEnumerable<ClrMSF_Profile_ItemInfo> targetItemList =
                        from item in itemList
                        where (uint)itemType == item.GetItemType()
                        select item;
                    if (targetItemList.Any())
                    {
                        // Example: an element with items NAME ".PortNo" and RANGE "[0,7]", asked
                        // for ".PortNo" and the range item type, yields the RANGE item.
                        itemInfo = targetItemList.First();
                        return true;
                    }
                }
            }
            return false;
        }

        #region ★ ユニット診断情報取得 ★
        /// <summary>
        /// Builds the unit diagnostic error table by following a fixed chain of references through
        /// the communication-interface section: method part, command element, its
        /// condition-referenced command, that command's interface part, the "SystemErrorCode"
        /// argument, and finally its enum list. Each enum entry becomes one ST_ERROR_INFO appended
        /// to stErrorInfoList, which is not cleared first. A missing link anywhere in the chain
        /// simply yields no entries, and the method returns true whenever it returns.
        /// </summary>
        public bool GetErrorInfo(ref List<ST_ERROR_INFO> stErrorInfoList)
        {
            bool bReturn = true;
            // Template for each entry: code 0 with "-" for cause and solution, so an enum entry
            // without value or text items still produces a row holding these placeholders.
            ST_ERROR_INFO stTempErr = new ST_ERROR_INFO();
            stTempErr.iErrorCode = 0;
            stTempErr.szCause = "-";
            stTempErr.szSolution = "-";

            string szSectioName = PROFILE_SECTIONNAME_COMM_IF;//通信IF
            string szPartName = PROFILE_PARTNAME_METHOD_UNITDIAGNOSTIC;//ユニット診断
            ClrMSF_Profile_SectionInfo sectionInfo = m_ProfileData.Get(szSectioName);
            if (null == sectionInfo)
            {
                // A profile without the communication-interface section is not treated as an
                // error; the list is left as it was.
                return true;
            }
            List<ClrMSF_Profile_PartInfo> partList = new List<ClrMSF_Profile_PartInfo>();
            sectionInfo.Get((uint)EMSFDEF_PROFILE_PARTTYPE.EMSFDEF_PROFILE_PARTTYPE_BLOCK_COMMAND, partList);

            // The label "DiagnosticMethod" selects the part, and this label selects the command
            // element inside it.
            string szPartLabel = PROFILE_PARTNAME_COMM_IF_COMMAND_UNITDIAGNOSTIC;//ユニット診断命令

            // Every block-command part labelled "DiagnosticMethod" is searched, so two such parts
            // would each add their own rows.
            foreach (ClrMSF_Profile_PartInfo part in partList)
            {
                string szTemp = part.GetPartLabel();
                if (szPartName != szTemp)
                {
                    continue;
                }

                List<ClrMSF_Profile_ElemInfo> elemList = new List<ClrMSF_Profile_ElemInfo>();
                part.Get(elemList);
                // Elements of the method part are scanned for the command label; several matching
                // elements each contribute rows.
                foreach (ClrMSF_Profile_ElemInfo elem in elemList)
                {
                    string szPartLabel2 = elem.GetLabel();
                    if (szPartLabel != szPartLabel2)
                    {
                        continue;
                    }

                    // The element's TYPE item must be a condition reference; the element it refers
                    // to is the actual command definition.
                    ClrMSF_Profile_ItemInfo item_type = elem.Get((uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_TYPE);
                    if (null != item_type)
                    {
                        uint iDataType = item_type.CheckDataType();
                        if ((uint)EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_CONDITION_REF == iDataType)
                        {
                            ClrMSF_Profile_ElemInfo element = item_type.GetRefElem();
                            if (null != element)
                            {
                                string szElemName = PROFILE_ELEMNAME_COMM_IF_COMMAND_UNITDIAGNOSTIC;//[ユニット診断]

                                string szElemLabel = element.GetLabel();
                                // A reference to a different command skips to the next element of
                                // the part.
                                if (szElemName != szElemLabel)
                                {
                                    continue;
                                }

                                // The ARG item only has to exist; its contents are not read.
                                ClrMSF_Profile_ItemInfo itemInfo = element.Get((uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_ARG);
                                if (null != itemInfo)
                                {
                                    // GetCommIFRef leads to the interface definition whose IFPART
                                    // item points at the part listing the command's arguments.
                                    ClrMSF_Profile_ElemInfo commIFRef = element.GetCommIFRef();
                                    if (null != commIFRef)
                                    {
                                        ClrMSF_Profile_ItemInfo itemInfo2 = commIFRef.Get((uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_IFPART);
                                        if (null != itemInfo2)
                                        {
                                            // GetRefPart resolves the IFPART item to the part
                                            // whose elements are the command's arguments.
                                            ClrMSF_Profile_PartInfo part2 = itemInfo2.GetRefPart();
                                            if (null != part2)
                                            {
                                                List<ClrMSF_Profile_ElemInfo> elemList2 = new List<ClrMSF_Profile_ElemInfo>();
                                                part2.Get(elemList2);
                                                foreach (ClrMSF_Profile_ElemInfo element2 in elemList2)
                                                {
                                                    {
                                                        string szPartLabel3 = PROFILE_ELEMNAME_BLOCK_COMMAND_ARGUMENT_SYSTEM_ERROR;//システムエラーコード
                                                        string szPartLabel4 = element2.GetLabel();
                                                        // Only the argument labelled "SystemErrorCode" is
                                                        // read; other arguments of the command are skipped.
                                                        if (szPartLabel3 != szPartLabel4)
                                                        {
                                                            continue;
                                                        }

                                                        // The argument's ENUM item holds the code list as a
                                                        // part, and each element of that part is one code.
                                                        ClrMSF_Profile_ItemInfo itemInfo3 = element2.Get((uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_ENUM);
                                                        if (null != itemInfo3)
                                                        {
                                                            ClrMSF_Profile_PartInfo part3 = itemInfo3.GetEnumData();
                                                            if (null != part3)
                                                            {
                                                                List<ClrMSF_Profile_ElemInfo> elemList3 = new List<ClrMSF_Profile_ElemInfo>();
                                                                part3.Get(elemList3);
                                                                foreach (ClrMSF_Profile_ElemInfo element3 in elemList3)
                                                                {
                                                                    // stTemp starts from the template values for each
                                                                    // enum entry, so values from the previous entry do
                                                                    // not carry over.
                                                                    ST_ERROR_INFO stTemp = stTempErr;

                                                                    List<ClrMSF_Profile_ItemInfo> itemList4 = new List<ClrMSF_Profile_ItemInfo>();
                                                                    element3.Get(itemList4);

                                                                    // count tracks how many TEXT_MSG items have been
                                                                    // seen: the first fills the cause, the second the
                                                                    // solution, and any further ones are dropped.
                                                                    // Example: texts "A", "B", "C" give cause "A" and
                                                                    // solution "B".
                                                                    int count = 0;
                                                                    for (int i = 0; i < itemList4.Count; i++)
                                                                    {
                                                                        ClrMSF_Profile_ItemInfo item3 = itemList4[i];
                                                                        uint uiTemp1 = item3.GetItemType();
                                                                        switch (uiTemp1)
                                                                        {
                                                                            case (uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_NAME:
                                                                                {
                                                                                    string szTemp2 = item3.GetStringData();
                                                                                    break;
                                                                                }
                                                                            case (uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_VALUE:
                                                                                {
                                                                                    string szTemp2 = item3.GetStringData();
                                                                                    // Example: "0x1A2" is read as hexadecimal and gives
                                                                                    // 418, while "25" gives 25. A failed parse leaves
                                                                                    // the code at its previous value, 0 from the
                                                                                    // template.
                                                                                    ChangeProfileStringToInt(szTemp2, ref stTemp.iErrorCode);
                                                                                    break;
                                                                                }
                                                                            case (uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_TEXT_MSG:
                                                                                {
                                                                                    string szTemp2 = item3.GetStringData();
                                                                                    if (0 == count)
                                                                                    {
                                                                                        stTemp.szCause = szTemp2;
                                                                                        count++;
                                                                                    }
                                                                                    else if (1 == count)
                                                                                    {
                                                                                        stTemp.szSolution = szTemp2;
                                                                                        count++;
                                                                                    }
                                                                                    break;
                                                                                }
                                                                            default:
                                                                                break;
                                                                        }
                                                                    }
                                                                    // One entry is appended per enum element, in the
                                                                    // order the enum part returns them, so duplicate
                                                                    // codes produce duplicate rows.
                                                                    stErrorInfoList.Add(stTemp);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Converts a profile number string to int in one of three ways: a string containing "0x"
        /// has its first two characters dropped and the rest read as hexadecimal; otherwise b16Flag
        /// chooses hexadecimal or decimal. Examples: "0x10" gives 16, "10" with b16Flag gives 16,
        /// and "10" without it gives 10. Any exception, including a null string or text that is not
        /// a number, is caught and reported as false, with iData left unchanged because it is only
        /// assigned after a conversion returns.
        /// </summary>
        public bool ChangeProfileStringToInt(string szTargetString, ref int iData, bool b16Flag = false)
        {
            bool bRetrun = true;
            string szBuffer = "";

            try
            {
                if (true == szTargetString.Contains(PROFILE_ERRORCODE_HEX))
                {
                    szBuffer = szTargetString.Substring(2);
                    // Base-16 conversion accepts up to eight hex digits and reads the top bit as
                    // the sign, so "0xFFFFFFFF" gives -1 rather than overflowing.
                    iData = Convert.ToInt32(szBuffer, 16);
                }
                else if (b16Flag)
                {
                    iData = Convert.ToInt32(szTargetString, 16);
                }
                else
                {
                    // Decimal text may carry a minus sign; values outside the int range throw
                    // OverflowException, which the catch below turns into false.
                    iData = Convert.ToInt32(szTargetString, 10);
                }
            }
            catch (Exception)
            {
                bRetrun = false;
            }
            return bRetrun;
        }

        #endregion

        #region ★ ユニットイベント履歴情報取得 ★
        /// <summary>
        /// Builds the unit event-history table by the same reference chain as GetErrorInfo, with
        /// the event-history method part, the event command element and command, and the
        /// "SystemWarningCode" argument in place of the diagnostic ones. Each enum entry becomes
        /// one ST_ALARM_INFO appended to stAlarmInfoList with its code in iAlarmCode; a broken
        /// chain yields no entries and true is still returned.
        /// </summary>
        public bool GetAlarmInfo(ref List<ST_ALARM_INFO> stAlarmInfoList)
        {
            bool bReturn = true;
            ST_ALARM_INFO stTempErr = new ST_ALARM_INFO();
            stTempErr.iAlarmCode = 0;
            stTempErr.szCause = "-";
            stTempErr.szSolution = "-";

            string szSectioName = PROFILE_SECTIONNAME_COMM_IF;//通信IF
            string szPartName = PROFILE_PARTNAME_METHOD_EVENTHISTORY;//ユニットイベント履歴
            ClrMSF_Profile_SectionInfo sectionInfo = m_ProfileData.Get(szSectioName);
            if (null == sectionInfo)
            {
                // As in GetErrorInfo, a missing section leaves the list unchanged and still counts
                // as success.
                return true;
            }
            List<ClrMSF_Profile_PartInfo> partList = new List<ClrMSF_Profile_PartInfo>();
            sectionInfo.Get((uint)EMSFDEF_PROFILE_PARTTYPE.EMSFDEF_PROFILE_PARTTYPE_BLOCK_COMMAND, partList);

            string szPartLabel = PROFILE_PARTNAME_COMM_IF_COMMAND_EVENTHISTORY;//グループイベント履歴命令

            // Every matching event-history method part is walked, and each one contributes its own
            // rows.
            foreach (ClrMSF_Profile_PartInfo part in partList)
            {
                string szTemp = part.GetPartLabel();
                if (szPartName != szTemp)
                {
                    continue;
                }

                List<ClrMSF_Profile_ElemInfo> elemList = new List<ClrMSF_Profile_ElemInfo>();
                part.Get(elemList);
                foreach (ClrMSF_Profile_ElemInfo elem in elemList)
                {
                    string szPartLabel2 = elem.GetLabel();
                    if (szPartLabel != szPartLabel2)
                    {
                        continue;
                    }

                    ClrMSF_Profile_ItemInfo item_type = elem.Get((uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_TYPE);
                    if (null != item_type)
                    {
                        uint iDataType = item_type.CheckDataType();
                        if ((uint)EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_CONDITION_REF == iDataType)
                        {
                            ClrMSF_Profile_ElemInfo element = item_type.GetRefElem();
                            if (null != element)
                            {
                                string szElemName = PROFILE_ELEMNAME_COMM_IF_COMMAND_EVENTHISTORY;//[ユニットイベント履歴]

                                string szElemLabel = element.GetLabel();
                                if (szElemName != szElemLabel)
                                {
                                    // A condition reference to any other command moves on to the
                                    // next element.
                                    continue;
                                }

                                ClrMSF_Profile_ItemInfo itemInfo = element.Get((uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_ARG);
                                if (null != itemInfo)
                                {
                                    ClrMSF_Profile_ElemInfo commIFRef = element.GetCommIFRef();
                                    if (null != commIFRef)
                                    {
                                        ClrMSF_Profile_ItemInfo itemInfo2 = commIFRef.Get((uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_IFPART);
                                        if (null != itemInfo2)
                                        {
                                            // The interface part found here holds the argument
                                            // elements, among them the warning-code list.
                                            ClrMSF_Profile_PartInfo part2 = itemInfo2.GetRefPart();
                                            if (null != part2)
                                            {
                                                List<ClrMSF_Profile_ElemInfo> elemList2 = new List<ClrMSF_Profile_ElemInfo>();
                                                part2.Get(elemList2);
                                                foreach (ClrMSF_Profile_ElemInfo element2 in elemList2)
                                                {

                                                    {
                                                        // Only the warning-code argument supplies the enum
                                                        // list; other arguments of the command are skipped.
                                                        string szPartLabel3 = PROFILE_ELEMNAME_BLOCK_COMMAND_ARGUMENT_SYSTEM_WARNING;//システム警告コード
                                                        string szPartLabel4 = element2.GetLabel();
                                                        if (szPartLabel3 != szPartLabel4)
                                                        {
                                                            continue;
                                                        }

                                                        ClrMSF_Profile_ItemInfo itemInfo3 = element2.Get((uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_ENUM);
                                                        if (null != itemInfo3)
                                                        {
                                                            ClrMSF_Profile_PartInfo part3 = itemInfo3.GetEnumData();
                                                            if (null != part3)
                                                            {
                                                                List<ClrMSF_Profile_ElemInfo> elemList3 = new List<ClrMSF_Profile_ElemInfo>();
                                                                part3.Get(elemList3);
                                                                // Each element of the warning-code enum part becomes
                                                                // one alarm row, starting from the template values.
                                                                foreach (ClrMSF_Profile_ElemInfo element3 in elemList3)
                                                                {
                                                                    ST_ALARM_INFO stTemp = stTempErr;
                                                                    List<ClrMSF_Profile_ItemInfo> itemList4 = new List<ClrMSF_Profile_ItemInfo>();
                                                                    element3.Get(itemList4);
                                                                    // The first TEXT_MSG item becomes the cause and the
                                                                    // second the solution; later ones are ignored.
                                                                    int count = 0;

                                                                    for (int i = 0; i < itemList4.Count; i++)
                                                                    {
                                                                        ClrMSF_Profile_ItemInfo item3 = itemList4[i];
                                                                        uint uiTemp1 = item3.GetItemType();
                                                                        switch (uiTemp1)
                                                                        {
                                                                            case (uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_NAME:
                                                                                {
                                                                                    string szTemp2 = item3.GetStringData();
                                                                                    break;
                                                                                }
                                                                            case (uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_VALUE:
                                                                                {
                                                                                    string szTemp2 = item3.GetStringData();
                                                                                    // The alarm code is parsed like the error code: "0x"
                                                                                    // text as hexadecimal, other text as decimal, and a
                                                                                    // failed parse keeps 0.
                                                                                    ChangeProfileStringToInt(szTemp2, ref stTemp.iAlarmCode);
                                                                                    break;
                                                                                }
                                                                            case (uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_TEXT_MSG:
                                                                                {
                                                                                    string szTemp2 = item3.GetStringData();
                                                                                    if (0 == count)
                                                                                    {
                                                                                        stTemp.szCause = szTemp2;
                                                                                        count++;
                                                                                    }
                                                                                    else if (1 == count)
                                                                                    {
                                                                                        stTemp.szSolution = szTemp2;
                                                                                        count++;
                                                                                    }
                                                                                    break;
                                                                                }
                                                                            default:
                                                                                break;
                                                                        }
                                                                    }
                                                                    // Rows are appended in enum order without clearing
                                                                    // or de-duplicating the caller's list.
                                                                    stAlarmInfoList.Add(stTemp);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return bReturn;
        }

        #endregion

        #region ★ チャンネル数の取得 ★
        /// <summary>
        /// チャンネル数の取得
        /// </summary>
        /// <param name="chCount">チャンネル数</param>
        /// <returns>処理の結果</returns>
        public bool GetChannelCount(ref int chCount)
        {
            // Derives the channel count in two passes over the "DeviceInfo" name part of the
            // device section. The first pass finds the element whose label contains
            // "ParallelSection" and whose device-info value item reads "CH", and keeps the rest of
            // its label as a suffix; the second pass reads the value of the element labelled
            // "ParallelSectionNum" plus that suffix. Example: "ParallelSection2" with value "CH"
            // gives suffix "2", and "ParallelSectionNum2" with value "4" sets chCount to 4.
            string szSectioName = PROFILE_SECTIONNAME_DEVICE;
            string szPartName = PROFILE_PARTNAME_DEVICEINFO;
            string szIdentificationName = "CH";
            string szParallelSecNumName = "";
            string szPLCParallelOperationCH = "";

            ClrMSF_Profile_SectionInfo sectionInfo = m_ProfileData.Get(szSectioName);
            if (null == sectionInfo)
            {
                // Only a missing device section returns false; a missing part or element returns
                // true with chCount unchanged.
                return false;
            }
            List<ClrMSF_Profile_PartInfo> partList = new List<ClrMSF_Profile_PartInfo>();
            // Parts are fetched by the name part type and then matched on their label.
            sectionInfo.Get((uint)EMSFDEF_PROFILE_PARTTYPE.EMSFDEF_PROFILE_PARTTYPE_NAME, partList);

            foreach (ClrMSF_Profile_PartInfo part in partList)
            {
                string szTemp = part.GetPartLabel();
                if (szPartName != szTemp)
                {
                    continue;
                }
                List<ClrMSF_Profile_ElemInfo> elemList = new List<ClrMSF_Profile_ElemInfo>();
                part.Get(elemList);
                foreach (ClrMSF_Profile_ElemInfo elem in elemList)
                {
                    string szTemp2 = elem.GetLabel();
                    // Labels such as "ParallelSectionNum2" also contain this text and are checked
                    // here as well; only an element whose value equals "CH" is picked.
                    if (true == szTemp2.Contains(PROFILE_ELEMNAME_DEVICE_INFO_PARALLELSECTION))
                    {
                        ClrMSF_Profile_ItemInfo itemInfo = elem.Get(PROFILE_ITEMTYPE_DEVICE_INFO_VALUE);
                        if (null != itemInfo)
                        {
                            if (szIdentificationName == itemInfo.GetStringData())
                            {
                                // Replace removes every occurrence of "ParallelSection", leaving
                                // the suffix; if no element matches, the suffix stays empty and
                                // the next pass looks for "ParallelSectionNum" alone.
                                szParallelSecNumName = szTemp2.Replace(PROFILE_ELEMNAME_DEVICE_INFO_PARALLELSECTION, "");
                                break;
                            }
                        }
                    }
                }

                foreach (ClrMSF_Profile_ElemInfo elem in elemList)
                {
                    string szTemp3 = elem.GetLabel();
                    if (("ParallelSectionNum" + szParallelSecNumName) == szTemp3)
                    {
                        ClrMSF_Profile_ItemInfo itemInfo = elem.Get(PROFILE_ITEMTYPE_DEVICE_INFO_VALUE);
                        if (null != itemInfo)
                        {
                            szPLCParallelOperationCH = itemInfo.GetStringData();
                            // int.Parse accepts only decimal text and throws on anything else; no
                            // exception is caught here, so it reaches the caller.
                            chCount = int.Parse(szPLCParallelOperationCH);
                            break;
                        }
                    }
                }
                // Only the first part labelled "DeviceInfo" is examined.
                break;
            }

            return true;
        }
        #endregion ★ チャンネル数の取得 ★

        /// <summary>
        /// Turns the enum part referenced by itemInfo into a value-to-name dictionary, one entry
        /// per enum element, added to val. Each element may hold only NAME and VALUE items; any
        /// other item type, or a value that does not parse, returns false and leaves the entries
        /// already added in val. Example: elements {NAME "Off", VALUE "0"} and {NAME "On", VALUE
        /// "0x1"} give {0: "Off", 1: "On"}.
        /// </summary>
        private bool GetEnumData(ClrMSF_Profile_ItemInfo itemInfo, ref Dictionary<int, string> val)
        {
            ClrMSF_Profile_PartInfo partInfo2 = itemInfo.GetEnumData();
            List<ClrMSF_Profile_ElemInfo> elemList2 = new List<ClrMSF_Profile_ElemInfo>();
            partInfo2.Get(elemList2);
            foreach (ClrMSF_Profile_ElemInfo elem in elemList2)
            {
                List<ClrMSF_Profile_ItemInfo> itemData = new List<ClrMSF_Profile_ItemInfo>();
                elem.Get(itemData);
                // rangeData and strData are reset for each element, so an element without a VALUE
                // item is keyed 0 and one without a NAME item maps to an empty string.
                int rangeData = 0;
                string strData = "";
                foreach (ClrMSF_Profile_ItemInfo item in itemData)
                {
                    switch (item.GetItemType())
                    {
                        case (uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_NAME:
                            {
                                strData = item.GetStringData();
                                break;
                            }
                        case (uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_VALUE:
                            {
                                string strVal = item.GetStringData();
                                if (false == this.ChangeProfileStringToInt(strVal, ref rangeData))
                                {
                                    return false;
                                }
                                break;
                            }
                        default:
                            {
                                return false;
                            }
                    }
                }
                // Dictionary.Add throws ArgumentException if two enum elements share a value; that
                // exception is not caught here.
                val.Add(rangeData, strData);
            }
            return true;
        }

        /// <summary>
        /// Reads a condition-reference table into val, keyed by the condition value of each row.
        /// The element returned by GetConditionRefInfo lists the rows as child elements; each row
        /// has a COND item for the left column and a condition-value item for the right column. The
        /// right column is a dictionary: an enum value expands to its value-to-name entries, while
        /// a range or plain value is stored as text under key 0.
        /// </summary>
        private bool GetConditionRefData(ClrMSF_Profile_ItemInfo itemInfo, ref Dictionary<int, Dictionary<int, string>> val)
        {
            List<ClrMSF_Profile_ElemInfo> elemInfoList = new List<ClrMSF_Profile_ElemInfo>();
            int elementNum = 0;
            ClrMSF_Profile_ElemInfo refInfoElemCondition = itemInfo.GetConditionRefInfo(ref elementNum);
            refInfoElemCondition.Get(elemInfoList);
            // The first child element is left out; only the elements after it are read as rows.
            List<ClrMSF_Profile_ElemInfo> filteredElemList = elemInfoList.Skip(1).ToList();
            foreach (ClrMSF_Profile_ElemInfo elem in filteredElemList)
            {
                List<ClrMSF_Profile_ItemInfo> itemList = new List<ClrMSF_Profile_ItemInfo>();
                elem.Get(itemList);
                int leftColumn = 0;
                // A new right-column dictionary and a left column of 0 are used for each row, so a
                // row without a COND item is stored under key 0.
                Dictionary<int, string> rightColumnList = new Dictionary<int, string>();
                foreach (ClrMSF_Profile_ItemInfo item in itemList)
                {
                    uint itemType = item.GetItemType();
                    switch (itemType)
                    {
                        case PROFILE_ITEMTYPE_CONDITION_VALUE:
                            {
                                // An enum value is expanded into the row's dictionary, so such a
                                // row maps its condition to {enum value: name} rather than holding
                                // text under key 0.
                                if ((uint)EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_ENUM == item.CheckDataType())
                                {
                                    if (false == GetEnumData(item, ref rightColumnList))
                                    {
                                        return false;
                                    }
                                }
                                else if ((uint)EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_RANGE == item.CheckDataType())
                                {
                                    // Range values are kept as raw text such as "[0,100]", which
                                    // GetRangeInfo and GetRefRangeInfo later split into bounds; a
                                    // row with two such values adds key 0 twice and Add throws.
                                    rightColumnList.Add(0, item.GetRawData());
                                }
                                else
                                {
                                    // Other data types store their string form under key 0, the
                                    // entry GetEngUnitInfo later reads as the unit text.
                                    rightColumnList.Add(0, item.GetStringData());
                                }
                                break;
                            }
                        case (uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_COND:
                            {
                                string strCondtion = item.GetStringData();
                                // A "DEFAULT" condition is marked with -1, which keeps the row out
                                // of val below.
                                if ("DEFAULT" == strCondtion)
                                {
                                    leftColumn = -1;
                                }
                                else if(false == this.ChangeProfileStringToInt(strCondtion, ref leftColumn))
                                {
                                    return false;
                                }
                                break;
                            }
                        default:
                            {
                                // Any other item type in a row aborts the whole table with false,
                                // keeping rows already added to val.
                                return false;
                            }
                    }
                }
                // Rows whose condition is DEFAULT, or whose condition text parses to -1, are not
                // added. Example: rows (COND "1", value "[0,100]"), (COND "2", value "[0,200]")
                // and (COND "DEFAULT", value "[0,50]") give {1: {0: "[0,100]"}, 2: {0:
                // "[0,200]"}}.
                if (-1 != leftColumn)
                {
                    // Two rows with the same condition make Add throw ArgumentException, which is
                    // not caught here.
                    val.Add(leftColumn, rightColumnList);
                }
            }
            return true;
        }

        /// <summary>
        /// Reads a condition-reference table whose rows may match several condition values,
        /// producing one ST_MULTIPLECONDITION_INFO per row that has at least one condition. Each
        /// COND item in a row becomes one list of ints in conditionList, and the row's
        /// condition-value item becomes the result text: the raw text for a range, otherwise the
        /// string data. Unlike GetConditionRefData, enum values are not expanded and a DEFAULT
        /// condition is dropped rather than marked with -1.
        /// </summary>
        private bool GetMultipleConditionRefData(ClrMSF_Profile_ItemInfo itemInfo, ref List<ST_MULTIPLECONDITION_INFO> val)
        {
            List<ClrMSF_Profile_ElemInfo> elemInfoList = new List<ClrMSF_Profile_ElemInfo>();
            int elementNum = 0;
            ClrMSF_Profile_ElemInfo refInfoElemCondition = itemInfo.GetConditionRefInfo(ref elementNum);
            refInfoElemCondition.Get(elemInfoList);
            
            // As in GetConditionRefData, the first child element is not treated as a row.
            List<ClrMSF_Profile_ElemInfo> filteredElemList = elemInfoList.Skip(1).ToList();
            foreach (ClrMSF_Profile_ElemInfo elem in filteredElemList)
            {
                List<ClrMSF_Profile_ItemInfo> itemList = new List<ClrMSF_Profile_ItemInfo>();
                elem.Get(itemList);
                List<List<int>> conditionList = new List<List<int>>();
                // val2 stays empty when a row has no condition-value item, and a second such item
                // overwrites the first.
                string val2 = "";
                foreach (ClrMSF_Profile_ItemInfo item in itemList)
                {
                    uint itemType = item.GetItemType();
                    switch (itemType)
                    {
                        case PROFILE_ITEMTYPE_CONDITION_VALUE:
                            {
                                if ((uint)EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_RANGE == item.CheckDataType())
                                {
                                    val2 = item.GetRawData();
                                }
                                else
                                {
                                    val2 = item.GetStringData();
                                }
                                break;
                            }
                        case (uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_COND:
                            {
                                List<int> valTemp = new List<int>();
                                // A MULTIPLE condition lists its values as separate items, each
                                // parsed with the "0x"-or-decimal rule; example: items "1" and
                                // "0x3" give [1, 3].
                                if ((uint)EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_MULTIPLE == item.CheckDataType())
                                {// 単一でない場合
                                    List<ClrMSF_Profile_ItemInfo> itemList2 = new List<ClrMSF_Profile_ItemInfo>();
                                    item.GetMultipleData(itemList2);
                                    foreach (ClrMSF_Profile_ItemInfo item2 in itemList2)
                                    {
                                        string strData = item2.GetStringData();
                                        int intData = 0;
                                        if (false == this.ChangeProfileStringToInt(strData, ref intData))
                                        {
                                            ClrMSF_Profile_ElemInfo.ReleaseItemArray(itemList2);
                                            return false;
                                        }
                                        valTemp.Add(intData);
                                    }
                                    // The items returned by GetMultipleData are released once
                                    // their values have been copied, or when one fails to parse.
                                    ClrMSF_Profile_ElemInfo.ReleaseItemArray(itemList2);
                                }
                                else if ((uint)EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_RANGE == item.CheckDataType())
                                {// 範囲の場合
                                    ClrMsfProfileRangeData range1 = item.GetRangeData();
                                    string strMin = range1.GetMinData();
                                    int intMin = 0;
                                    if (false == this.ChangeProfileStringToInt(strMin, ref intMin))
                                    {
                                        return false;
                                    }
                                    string strMax = range1.GetMaxData();
                                    int intMax = 0;
                                    if (false == this.ChangeProfileStringToInt(strMax, ref intMax))
                                    {
                                        return false;
                                    }
                                    // The range is expanded into every integer from min to max
                                    // inclusive; example: min "2" and max "5" give [2, 3, 4, 5].
                                    // If min exceeds max, the list stays empty but is still added
                                    // below.
                                    for (int j = intMin; j <= intMax; ++j)
                                    {
                                        valTemp.Add(j);
                                    }
                                }
                                else
                                {// 単一の場合
                                    string strCondtion = item.GetStringData();
                                    if ("DEFAULT" == strCondtion)
                                    {// DEFAULTだった場合（リストから除外するだけでOK）
                                        // This break leaves the switch before conditionList.Add,
                                        // so a DEFAULT condition contributes no list at all.
                                        break;
                                    }
                                    int iCondition = 0;
                                    if (false == this.ChangeProfileStringToInt(strCondtion, ref iCondition))
                                    {
                                        return false;
                                    }
                                    valTemp.Add(iCondition);
                                }
                                conditionList.Add(valTemp);
                                break;
                            }
                        default:
                            {
                                return false;
                            }
                    }
                }
                // A row is kept only when at least one COND item produced a list, so rows whose
                // only condition is DEFAULT are dropped.
                if (0 != conditionList.Count)
                {
                    val.Add(new ST_MULTIPLECONDITION_INFO(conditionList, val2));
                }
            }
            return true;
        }

        /// <summary>
        /// 指定したレンジパーツのデータを取得する(SelectTypeがEnum or CondRef)
        /// コンボボックスの中身を作成するときに使う
        /// </summary>
        /// <param name="szPartLabel">指定したパート名</param>
        /// <param name="szName_ItemLabel">参照アイテムのラベル名:part名の前に.ドットがつく(.PortNo)</param>
        /// <param name="Dictionary_CHVal">返却用Dictionaryファイル</param>
        /// <returns>処理の結果</returns>
        public bool GetRangeComboInfo(string szPartLabel, string szName_ItemLabel, ref List<Dictionary<int, Dictionary<int, string>>> Dictionary_CHVal)
        {
            // Collects combo-box contents per channel, from section "CH1" up to "CH" plus m_iCH,
            // so Initialize must have set the channel count; with a count of 0 the result is an
            // empty list and true. For each channel the RANGE item of the named parameter decides
            // the shape: an enum becomes {0: value-to-name map}, and a condition reference becomes
            // the condition table from GetConditionRefData.
            Dictionary_CHVal = new List<Dictionary<int, Dictionary<int, string>>>();

            // Enumerable.Range(1, m_iCH) yields 1 through m_iCH; example: a count of 3 gives
            // "CH1", "CH2" and "CH3".
            IEnumerable<string> chList = 
                new List<int>(Enumerable.Range(1, m_iCH)).Select(chNo => "CH" + chNo);
            foreach (string szTarSecName in chList)
            {
                // CH毎でループ！
                ClrMSF_Profile_ItemInfo itemParam = new ClrMSF_Profile_ItemInfo();
                if (false == this.GetItemInfo(szTarSecName, szPartLabel, szName_ItemLabel, EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_RANGE, ref itemParam))
                {
                    // A channel without the item aborts the whole call; Dictionary_CHVal keeps the
                    // channels already added.
                    return false;
                }

                EMSFDEF_PROFILE_DATATYPE dataTypeENUM = (EMSFDEF_PROFILE_DATATYPE)itemParam.CheckDataType();
                switch (dataTypeENUM)
                {
                    case EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_ENUM:
                        {
                            Dictionary<int, string> rightColumnList = new Dictionary<int, string>();
                            if (false == this.GetEnumData(itemParam, ref rightColumnList))
                            {
                                return false;
                            }
                            Dictionary<int, Dictionary<int, string>> buff = new Dictionary<int, Dictionary<int, string>>();
                            buff.Add(0, rightColumnList);
                            Dictionary_CHVal.Add(buff);
                            break;
                        }
                    // A plain range adds nothing for that channel, so the list then has fewer
                    // entries than channels and later channels sit at lower indexes.
                    case EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_RANGE:
                        {
                            // 下では使わないので
                            break;
                        }
                    case EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_CONDITION_REF:
                        {
                            Dictionary<int, Dictionary<int, string>> val = new Dictionary<int, Dictionary<int, string>>();
                            if (false == this.GetConditionRefData(itemParam, ref val))
                            {
                                return false;
                            }
                            Dictionary_CHVal.Add(val);

                            break;
                        }
                    default:
                        // Any other data type is treated as failure, keeping channels already
                        // added.
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 指定したレンジパーツのデータを取得する(SelectTypeがRangeかEnum)
        /// 入力欄に入るデータの有効範囲を作成するときに使う
        /// </summary>
        /// <param name="szPartLabel">指定したパート名</param>
        /// <param name="szName_ItemLabel">参照アイテムのラベル名:part名の前に.ドットがつく(.PortNo)</param>
        /// <param name="Dictionary_CHVal">返却用Dictionaryファイル</param>
        /// <returns>処理の結果</returns>
        public bool GetRangeInfo(string szPartLabel, string szName_ItemLabel,ref List<Dictionary<int, Dictionary<int, List<ST_RANGE_INFO>>>> Dictionary_CHVal)
        {
            // Builds per-channel input limits as nested dictionaries: condition key, then a fixed
            // inner key 0, then a list of bound entries. Enum items list each allowed value; range
            // items give a lower and an upper bound entry parsed by GetRangeTableInfo; condition
            // references give one such pair per condition, keyed by the condition value. Example:
            // a condition table {1: {0: "[0,100]"}} yields {1: {0: [lower 0, upper 100]}} for that
            // channel.
            Dictionary_CHVal = new List<Dictionary<int, Dictionary<int, List<ST_RANGE_INFO>>>>();

            // Template entry with flag 0 and value 0; its flag and value are set before each entry
            // is added.
            ST_RANGE_INFO stTempRange = new ST_RANGE_INFO(0,0);

            IEnumerable<string> chList =
                new List<int>(Enumerable.Range(1, m_iCH)).Select(chNo => "CH" + chNo);
            foreach (string szTarSecName in chList)
            {
                Dictionary<int, Dictionary<int, List<ST_RANGE_INFO>>> Dictionary_CH = new Dictionary<int, Dictionary<int, List<ST_RANGE_INFO>>>();

                // CH毎でループ！
                ClrMSF_Profile_ItemInfo itemParam = new ClrMSF_Profile_ItemInfo();
                if (false == this.GetItemInfo(szTarSecName, szPartLabel, szName_ItemLabel, EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_RANGE, ref itemParam))
                {
                    return false;
                }

                EMSFDEF_PROFILE_DATATYPE dataTypeENUM = (EMSFDEF_PROFILE_DATATYPE)itemParam.CheckDataType();
                switch (dataTypeENUM)
                {
                    case EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_ENUM:
                        {
                            Dictionary<int, string> rightColumnList = new Dictionary<int, string>();
                            if (false == this.GetEnumData(itemParam, ref rightColumnList))
                            {
                                return false;
                            }
                            // Each enum value is stored as a single compareFlag-0 entry, in enum
                            // order, in one list under key 0.
                            List<ST_RANGE_INFO> RangeList = new List<ST_RANGE_INFO>();
                            foreach (KeyValuePair<int, string> pair in rightColumnList)
                            {
                                stTempRange.compareFlag = 0;
                                stTempRange.rangeValue = pair.Key;
                                RangeList.Add(stTempRange);
                            }
                            Dictionary<int, List<ST_RANGE_INFO>> Dictionary_RADIO = new Dictionary<int, List<ST_RANGE_INFO>>();
                            Dictionary_RADIO.Add(0, RangeList);
                            Dictionary_CH.Add(0, Dictionary_RADIO);
                            break;
                        }
                    case EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_RANGE:
                        {
                            List<ST_RANGE_INFO> RangeList = new List<ST_RANGE_INFO>();
                            Dictionary<int, List<ST_RANGE_INFO>> Dictionary_RADIO = new Dictionary<int, List<ST_RANGE_INFO>>();
                            string szRange = "";
                            // Raw text is used because it keeps the brackets and "$" references
                            // that GetRangeTableInfo parses.
                            szRange = itemParam.GetRawData();
                            string szVal = "";

                            // Key 0 is passed because a plain range has no condition of its own; a
                            // "$" reference that points at a condition table is then resolved
                            // under condition 0.
                            if (false == this.GetRangeTableInfo(szTarSecName, szRange, stTempRange, szVal, ref RangeList, 0))
                            {
                                return false;
                            }
                            Dictionary_RADIO.Add(0, RangeList);
                            Dictionary_CH.Add(0, Dictionary_RADIO);
                            break;
                        }
                    case EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_CONDITION_REF:
                        {
                            Dictionary<int, Dictionary<int, string>> val = new Dictionary<int, Dictionary<int, string>>();
                            if (false == this.GetConditionRefData(itemParam, ref val))
                            {
                                return false;
                            }
                            foreach (KeyValuePair<int, Dictionary<int, string>> pair in val)
                            {
                                Dictionary<int, string> resultDictionary = new Dictionary<int, string>();
                                List<ST_RANGE_INFO> RangeList = new List<ST_RANGE_INFO>();
                                Dictionary<int, List<ST_RANGE_INFO>> Dictionary_RADIO = new Dictionary<int, List<ST_RANGE_INFO>>();
                                string linkParamRng = "";
                                string result = "";
                                // This lookup re-reads the row being iterated and succeeds for
                                // each key taken from val.
                                if (false == val.TryGetValue(pair.Key, out resultDictionary))
                                {
                                    return false;
                                }
                                // The range text is stored under key 0 of the row; a row without
                                // key 0, such as an expanded enum without the value 0, fails here.
                                if (false == resultDictionary.TryGetValue(0, out linkParamRng))
                                {
                                    return false;
                                }
                                // pair.Key is forwarded so that a "$" reference in this row's
                                // range is looked up under the same condition in the referenced
                                // table.
                                if (false == this.GetRangeTableInfo(szTarSecName, linkParamRng, stTempRange, result, ref RangeList, pair.Key))
                                {
                                    return false;
                                }
                                Dictionary_RADIO.Add(0, RangeList);
                                Dictionary_CH.Add(pair.Key, Dictionary_RADIO);
                            }
                            break;
                        }
                    default:
                        return false;
                }
                // Unlike GetRangeComboInfo, each channel that succeeds adds one entry, so list
                // index i holds channel i+1.
                Dictionary_CHVal.Add(Dictionary_CH);
            }
            return true;
        }

        /// <summary>
        /// Splits a range string into two ST_RANGE_INFO entries appended to RangeList, lower bound
        /// first. "[" gives the lower entry the UNDER_EQUAL flag and "(" gives UNDER; "]" gives the
        /// upper entry MORE_EQUAL and ")" gives MORE. A bound containing "$" is replaced by a value
        /// fetched through GetRefRangeInfo from section szSectionName under condition iKeyVal.
        /// Example: "[0,100)" adds (UNDER_EQUAL, 0) and then (MORE, 100).
        /// </summary>
        public bool GetRangeTableInfo(string szSectionName, string szRangeStr, ST_RANGE_INFO stTempRange, string szVal, ref List<ST_RANGE_INFO> RangeList, int iKeyVal)
        {
            // 文字列から値・範囲を取得
            int iBracketS = szRangeStr.IndexOf(PROFILE_RANGE_MORE);
            int iComma = szRangeStr.IndexOf(PROFILE_RANGE_COMMA);
            int iBracketL = szRangeStr.IndexOf(PROFILE_RANGE_LESS);
            int iRefVal = 0;

            stTempRange.compareFlag = (int)EST_RANGE_COMPARE.EST_RANGE_COMPARE_UNDER_EQUAL;
            // A string with neither "[" nor "(" fails before anything is added to RangeList.
            if (-1 == iBracketS)
            {// 以上もないなら
                // 未満のチェック
                iBracketS = szRangeStr.IndexOf(PROFILE_RANGE_OVER);
                if (-1 == iBracketS)
                {// 以上も・未満もないなら無限扱い（基本ないだろうけど・・・）
                    return false;
                }
                stTempRange.compareFlag = (int)EST_RANGE_COMPARE.EST_RANGE_COMPARE_UNDER;
            }
            // Without a comma no bound text is read, and the entry keeps the rangeValue it was
            // passed with.
            if (-1 != iBracketS && -1 != iComma)
            {
                // Text between the opening bracket and the first comma; example: "[10,20]" gives
                // "10".
                szVal = szRangeStr.Substring(iBracketS + 1, iComma - (iBracketS + 1));
                if (true == szVal.Contains("$"))
                {// 値に（”$”が含まれていたら）上記で調べた"ブロック":"項目"を調べる
                    if (false == GetRefRangeInfo(szSectionName, szVal, out iRefVal, false, iKeyVal))
                    {
                        return false;
                    }

                    stTempRange.rangeValue = iRefVal;
                }
                else
                {
                    // int.Parse accepts decimal only, unlike ChangeProfileStringToInt, and throws
                    // on "0x" text or other non-numbers without it being caught here.
                    stTempRange.rangeValue = int.Parse(szVal);
                }
            }

            // The lower entry is added before the upper bound is examined, so a missing closing
            // bracket returns false with one entry already in RangeList.
            RangeList.Add(stTempRange);

            stTempRange.compareFlag = (int)EST_RANGE_COMPARE.EST_RANGE_COMPARE_MORE_EQUAL;
            // When there is no "]", LastIndexOf takes the final ")" of the string, so a ")" inside
            // a "$(...)" reference in the upper bound is not taken as the closing bracket.
            if (-1 == iBracketL)
            {// 以下もないなら
                // 以下のチェック
                iBracketL = szRangeStr.LastIndexOf(PROFILE_RANGE_UNDER);
                if (-1 == iBracketL)
                {// 以下もないなら無限扱い（基本ないだろうけど・・・）
                    return false;
                }
                stTempRange.compareFlag = (int)EST_RANGE_COMPARE.EST_RANGE_COMPARE_MORE;

            }
            if (-1 != iBracketL && -1 != iComma)
            {
                // Text between the first comma and the closing bracket; example: "[10,20]" gives
                // "20".
                szVal = szRangeStr.Substring(iComma + 1, iBracketL - (iComma + 1));
                if (true == szVal.Contains("$"))
                {// 値に（”$”が含まれていたら）上記で調べた"ブロック":"項目"を調べる
                    // bMinMaxFlg true asks the referenced item for its upper value.
                    if (false == GetRefRangeInfo(szSectionName, szVal, out iRefVal, true, iKeyVal))
                    {
                        return false;
                    }

                    stTempRange.rangeValue = iRefVal;
                }
                else
                {
                    stTempRange.rangeValue = int.Parse(szVal);
                }
            }

            RangeList.Add(stTempRange);
            return true;
        }

        /// <summary>
        /// Resolves one "$" bound to a number. The text names a part and an element between the
        /// opening bracket and two dots, and that element's ENUM-type item is looked up in section
        /// szSectionName. If the item is a range, its min or max is returned according to
        /// bMinMaxFlg; if it is a condition reference, the row for iKeyVal is taken from
        /// GetConditionRefData and its lower or upper bound is parsed. Example: "$(Blk.Lim.)" with
        /// bMinMaxFlg false reads part "Blk" and element "Lim"; a range item of 0 to 255 gives 0.
        /// </summary>
        public bool GetRefRangeInfo(string szSectionName, string szRangeStr, out int iResultVal, bool bMinMaxFlg, int iKeyVal)
        {
            string szKeyPart = "";
            string szKeyElem = "";

            int iBracketS = szRangeStr.IndexOf(PROFILE_RANGE_MORE);
            int iPart = szRangeStr.IndexOf(PROFILE_RANGE_DOT);
            int iElem = szRangeStr.IndexOf(PROFILE_RANGE_DOT);
            int iBracketL = szRangeStr.IndexOf(PROFILE_RANGE_LESS);
            iResultVal = 0;

            if (-1 == iBracketS)
            {// 以上もないなら
                // 未満のチェック
                iBracketS = szRangeStr.IndexOf(PROFILE_RANGE_OVER);
                // Without "[", the "(" has to sit at index 1, directly after the leading "$", or
                // the reference is rejected.
                if (1 != iBracketS)
                {
                    return false;
                }
            }
            if (-1 != iBracketS && -1 != iPart)
            {
                // The part name runs from after the bracket to the first dot, and the element name
                // from there to the next dot.
                szKeyPart = szRangeStr.Substring(iBracketS + 1, iPart - (iBracketS + 1));
                iElem = szRangeStr.IndexOf(PROFILE_RANGE_DOT, iPart + 1);//デリミット
                szKeyElem = szRangeStr.Substring(iPart + 1, iElem - (iPart + 1));

                // プロファイルから上下限を取るパターン（動作条件）
                //部品名"ブロック入力部品":"特定の項目の順"
                Mileria.GXW3.Utility.Managed.ProfileAnalyzer.ClrMSF_Profile_SectionInfo sectionInfo = m_ProfileData.Get(szSectionName);
                if (null == sectionInfo)
                {
                    return false;
                }
                Mileria.GXW3.Utility.Managed.ProfileAnalyzer.ClrMSF_Profile_PartInfo partInfo;
                partInfo = sectionInfo.Get(szKeyPart);
                if (null == partInfo)
                {
                    return false;
                }
                Mileria.GXW3.Utility.Managed.ProfileAnalyzer.ClrMSF_Profile_ElemInfo elemInfo = partInfo.Get(szKeyElem);
                if (null == elemInfo)
                {
                    return false;
                }
                // The item is fetched by the ENUM item type, and its data type then decides how
                // the bound is computed.
                Mileria.GXW3.Utility.Managed.ProfileAnalyzer.ClrMSF_Profile_ItemInfo itemInfo = elemInfo.Get((uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_ENUM);
                if (null == itemInfo)
                {
                    return false;
                }
                EMSFDEF_PROFILE_DATATYPE dataTypeENUM = (EMSFDEF_PROFILE_DATATYPE)itemInfo.CheckDataType();
                switch (dataTypeENUM)
                {
                    case EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_RANGE:
                        {
                            Mileria.GXW3.Utility.Managed.ProfileAnalyzer.ClrMsfProfileRangeData stRange = itemInfo.GetRangeData();
                            if (false == bMinMaxFlg)
                            {
                                // Min and max text go through int.Parse, so they must be decimal.
                                iResultVal = int.Parse(stRange.GetMinData());
                            }
                            else
                            {
                                iResultVal = int.Parse(stRange.GetMaxData());
                            }
                        }
                        break;
                    case EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_CONDITION_REF:
                        {
                            Dictionary<int, Dictionary<int, string>> conditionRefData = new Dictionary<int, Dictionary<int, string>>();
                            Dictionary<int, string> linkParamRange;
                            string linkParamRng = "";
                            if (false == this.GetConditionRefData(itemInfo, ref conditionRefData))
                            {
                               return false;
                            }
                            // iKeyVal picks the condition row; a condition missing from the
                            // referenced table makes the whole bound fail.
                            if (false == conditionRefData.TryGetValue(iKeyVal, out linkParamRange))
                            {
                               return false;
                            }
                            if (false == linkParamRange.TryGetValue(0, out linkParamRng))
                            {
                               return false;
                            }

                            iBracketS = linkParamRng.IndexOf(PROFILE_RANGE_MORE);//CONDと比較した最小値
                            int iComma = linkParamRng.IndexOf(PROFILE_RANGE_COMMA);
                            iBracketL = linkParamRng.IndexOf(PROFILE_RANGE_LESS);
                            if (-1 == iBracketS)
                            {// 以上もないなら
                                // 上記2点チェックで、未満もないならfalse
                                iBracketS = linkParamRng.IndexOf(PROFILE_RANGE_OVER);
                                if (-1 == iBracketS)
                                {
                                    return false;
                                }
                            }
                            if (-1 == iBracketL)
                            {// 以下もないなら
                                // 上記2点チェックで、以下もないならfalse
                                iBracketL = linkParamRng.IndexOf(PROFILE_RANGE_UNDER);
                                if (-1 == iBracketL)
                                {
                                    return false;
                                }
                            }
                            // When the chosen side has no comma to split on, iResultVal stays 0
                            // and true is still returned.
                            if (false == bMinMaxFlg)
                            {
                                if (-1 != iBracketS && -1 != iComma)
                                {
                                    szRangeStr = linkParamRng.Substring(iBracketS + 1, iComma - (iBracketS + 1));
                                    iResultVal = int.Parse(szRangeStr);
                                }
                            }
                            else
                            {
                                if (-1 != iBracketL && -1 != iComma)
                                {
                                    szRangeStr = linkParamRng.Substring(iComma + 1, iBracketL - (iComma + 1));
                                    iResultVal = int.Parse(szRangeStr);
                                }
                            }

                        }
                        break;
                    default:
                        return false;
                }
            }
            else
            {
                // Text with no dot cannot name a part and an element, so it fails.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 指定したenumパーツのデータを取得する
        /// </summary>
        /// <param name="szPartLabel">指定したパート名</param>
        /// <param name="szName_ItemLabel">参照アイテムのラベル名:part名の前に.ドットがつく(.PortNo)</param>
        /// <param name="Dictionary_CHVal">返却用Dictionaryファイル</param>
        /// <returns>処理の結果</returns>
        public bool GetEngUnitInfo(string szPartLabel, string szName_ItemLabel, ref List<Dictionary<int, string>> Dictionary_CHVal)
        {
            // Collects per-channel engineering-unit tables from the ENG_UNIT item of the named
            // parameter, for channels "CH1" up to "CH" plus m_iCH. Only condition references are
            // accepted, and each is flattened from GetConditionRefData's table to condition value
            // and the text under key 0. Example: {1: {0: "mm"}, 2: {0: "inch"}} becomes {1: "mm",
            // 2: "inch"}.
            Dictionary_CHVal = new List<Dictionary<int, string>>();

            IEnumerable<string> chList =
                new List<int>(Enumerable.Range(1, m_iCH)).Select(chNo => "CH" + chNo);
            foreach (string szTarSecName in chList)
            {
                // CH毎でループ！
                ClrMSF_Profile_ItemInfo itemParam = new ClrMSF_Profile_ItemInfo();
                if (false == this.GetItemInfo(szTarSecName, szPartLabel, szName_ItemLabel, EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_ENG_UNIT, ref itemParam))
                {
                    return false;
                }

                EMSFDEF_PROFILE_DATATYPE dataTypeENUM = (EMSFDEF_PROFILE_DATATYPE)itemParam.CheckDataType();
                switch (dataTypeENUM)
                {
                    case EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_CONDITION_REF:
                        {
                            Dictionary<int, Dictionary<int, string>> val = new Dictionary<int, Dictionary<int, string>>();
                            if (false == this.GetConditionRefData(itemParam, ref val))
                            {
                                return false;
                            }

                            // value.Value[0] throws KeyNotFoundException when a row has no key 0,
                            // as for an enum whose values do not include 0; that is not caught
                            // here.
                            Dictionary<int, string> buff = val.ToDictionary(key => key.Key, value => value.Value[0]);
                            Dictionary_CHVal.Add(buff);
                            break;
                        }
                    default:
                        // Enum, range or plain engineering units make the whole call fail.
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Per-channel variant of GetEngUnitInfo for tables whose rows can match several
        /// conditions: each channel's ENG_UNIT condition reference becomes a list of
        /// ST_MULTIPLECONDITION_INFO rows from GetMultipleConditionRefData. The channel count is
        /// read again from the profile here instead of from m_iCH, so the result does not depend on
        /// the count stored by Initialize, though the profile must still be loaded.
        /// </summary>
        public bool GetEngUnitInfoForMultipleCondition(string szPartLabel, string szName_ItemLabel, ref List<List<ST_MULTIPLECONDITION_INFO>> StructList_CHVal)
        {
            StructList_CHVal = new List<List<ST_MULTIPLECONDITION_INFO>>();

            int chCount = 0;
            // GetChannelCount can return true without finding a count, leaving chCount at 0 and
            // the result empty.
            if (false == GetChannelCount(ref chCount))
            {
                return false;
            }

            IEnumerable<string> chList =
                new List<int>(Enumerable.Range(1, chCount)).Select(chNo => "CH" + chNo);
            foreach (string szTarSecName in chList)
            {
                // CH毎でループ！
                ClrMSF_Profile_ItemInfo itemParam = new ClrMSF_Profile_ItemInfo();
                if (false == this.GetItemInfo(szTarSecName, szPartLabel, szName_ItemLabel, EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_ENG_UNIT, ref itemParam))
                {
                    return false;
                }

                EMSFDEF_PROFILE_DATATYPE dataTypeENUM = (EMSFDEF_PROFILE_DATATYPE)itemParam.CheckDataType();
                switch (dataTypeENUM)
                {
                    case EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_CONDITION_REF:
                        {
                            List<ST_MULTIPLECONDITION_INFO> structList = new List<ST_MULTIPLECONDITION_INFO>();
                            if (false == this.GetMultipleConditionRefData(itemParam, ref structList))
                            {
                                return false;
                            }

                            StructList_CHVal.Add(structList);
                            break;
                        }
                    default:
                        // Any data type other than a condition reference fails the whole call,
                        // keeping channels already added.
                        return false;
                }
            }
            return true;
        }


        /// <summary>
        /// 指定したレンジパーツのデータを取得する(SelectTypeがRangeかEnum)
        /// 入力欄に入るデータの有効範囲を作成するときに使う
        /// </summary>
        /// <param name="szPartLabel">指定したパート名</param>
        /// <param name="szName_ItemLabel">参照アイテムのラベル名:part名の前に.ドットがつく(.PortNo)</param>
        /// <param name="StructList_CHVal">返却用リスト</param>
        /// <returns>処理の結果</returns>
        public bool GetRangeInfoForMultipleCondition(string szPartLabel, string szName_ItemLabel, ref List<List<ST_MULTIPLECONDITION_RANGE_INFO>> StructList_CHVal)
        {
            // Per-channel range limits for condition tables with multi-value rows: each channel's
            // RANGE item must be a condition reference, and GetMultipleConditionRefRangeInfo turns
            // it into rows pairing condition lists with parsed bound entries. As in
            // GetEngUnitInfoForMultipleCondition, the channel count comes from a fresh
            // GetChannelCount call.
            StructList_CHVal = new List<List<ST_MULTIPLECONDITION_RANGE_INFO>>();

            int chCount = 0;
            if (false == GetChannelCount(ref chCount))
            {
                return false;
            }

            IEnumerable<string> chList =
                new List<int>(Enumerable.Range(1, chCount)).Select(chNo => "CH" + chNo);
            foreach (string szTarSecName in chList)
            {
                // CH毎でループ！
                ClrMSF_Profile_ItemInfo itemParam = new ClrMSF_Profile_ItemInfo();
                if (false == this.GetItemInfo(szTarSecName, szPartLabel, szName_ItemLabel, EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_RANGE, ref itemParam))
                {
                    return false;
                }

                EMSFDEF_PROFILE_DATATYPE dataTypeENUM = (EMSFDEF_PROFILE_DATATYPE)itemParam.CheckDataType();
                switch (dataTypeENUM)
                {
                    case EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_CONDITION_REF:
                        {
                            List<ST_MULTIPLECONDITION_RANGE_INFO> structList = new List<ST_MULTIPLECONDITION_RANGE_INFO>();
                            // The channel's section name is passed so "$" bounds are resolved
                            // within the same channel.
                            if (false == this.GetMultipleConditionRefRangeInfo(szTarSecName, itemParam, ref structList))
                            {
                                return false;
                            }

                            StructList_CHVal.Add(structList);
                            break;
                        }
                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads a multi-condition table like GetMultipleConditionRefData, but parses each row's
        /// range value into bound entries instead of keeping its text. A range-typed value item
        /// goes through GetRangeTableInfoMultiple, which appends a lower and an upper
        /// ST_RANGE_INFO_MULTIPLE_CONDITON; value items of other data types are ignored. Each row
        /// with at least one non-DEFAULT COND item becomes one ST_MULTIPLECONDITION_RANGE_INFO
        /// holding its condition lists and bound entries.
        /// </summary>
        public bool GetMultipleConditionRefRangeInfo(string szSectionName, ClrMSF_Profile_ItemInfo itemInfo, ref List<ST_MULTIPLECONDITION_RANGE_INFO> val)
        {
            List<ClrMSF_Profile_ElemInfo> elemInfoList = new List<ClrMSF_Profile_ElemInfo>();
            int elementNum = 0;
            ClrMSF_Profile_ElemInfo refInfoElemCondition = itemInfo.GetConditionRefInfo(ref elementNum);
            refInfoElemCondition.Get(elemInfoList);

            // The first child element is skipped, as in the other condition-table readers.
            List<ClrMSF_Profile_ElemInfo> filteredElemList = elemInfoList.Skip(1).ToList();
            foreach (ClrMSF_Profile_ElemInfo elem in filteredElemList)
            {
                List<ClrMSF_Profile_ItemInfo> itemList = new List<ClrMSF_Profile_ItemInfo>();
                elem.Get(itemList);
                List<List<int>> conditionList = new List<List<int>>();
                // rangeList is created for each row, so bounds never carry over from one row into
                // the next.
                List<ST_RANGE_INFO_MULTIPLE_CONDITON> rangeList = new List<ST_RANGE_INFO_MULTIPLE_CONDITON>();

                // ひとつのデータがLEFT、RIGHT情報を取る
                foreach (ClrMSF_Profile_ItemInfo item in itemList)
                {
                    uint itemType = item.GetItemType();
                    switch (itemType)
                    {
                        case PROFILE_ITEMTYPE_CONDITION_VALUE:
                            {// REFレンジデータ
                                if ((uint)EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_RANGE == item.CheckDataType())
                                {
                                    ST_RANGE_INFO_MULTIPLE_CONDITON range1 = new ST_RANGE_INFO_MULTIPLE_CONDITON();
                                    string szVal1 = "";

                                    // Key 0 is passed here; GetRefRangeInfoMultiple returns
                                    // entries for the rows of a referenced condition table rather
                                    // than one row chosen by key.
                                    if (false == this.GetRangeTableInfoMultiple(szSectionName, item.GetRawData(), range1, szVal1, ref rangeList, 0))
                                    {
                                        return false;
                                    }
                                }
                                break;
                            }

                        case (uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_COND:
                            {// CONDデータ
                                List<int> valTemp = new List<int>();
                                if ((uint)EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_MULTIPLE == item.CheckDataType())
                                {// 単一でない場合
                                    List<ClrMSF_Profile_ItemInfo> itemList2 = new List<ClrMSF_Profile_ItemInfo>();
                                    item.GetMultipleData(itemList2);
                                    foreach (ClrMSF_Profile_ItemInfo item2 in itemList2)
                                    {
                                        string strData = item2.GetStringData();
                                        int intData = 0;
                                        if (false == this.ChangeProfileStringToInt(strData, ref intData))
                                        {
                                            ClrMSF_Profile_ElemInfo.ReleaseItemArray(itemList2);
                                            return false;
                                        }
                                        valTemp.Add(intData);
                                    }
                                    ClrMSF_Profile_ElemInfo.ReleaseItemArray(itemList2);
                                }
                                else if ((uint)EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_RANGE == item.CheckDataType())
                                {// 範囲の場合
                                    ClrMsfProfileRangeData range1 = item.GetRangeData();
                                    string strMin = range1.GetMinData();
                                    int intMin = 0;
                                    if (false == this.ChangeProfileStringToInt(strMin, ref intMin))
                                    {
                                        return false;
                                    }
                                    string strMax = range1.GetMaxData();
                                    int intMax = 0;
                                    if (false == this.ChangeProfileStringToInt(strMax, ref intMax))
                                    {
                                        return false;
                                    }
                                    // Example: a condition range of 3 to 5 adds 3, 4 and 5 to this
                                    // COND item's list.
                                    for (int j = intMin; j <= intMax; ++j)
                                    {
                                        valTemp.Add(j);
                                    }
                                }
                                else
                                {// 単一の場合
                                    string strCondtion = item.GetStringData();
                                    if ("DEFAULT" == strCondtion)
                                    {// DEFAULTだった場合（リストから除外するだけでOK）
                                        // Leaving the switch here skips conditionList.Add, so a
                                        // DEFAULT-only row is not stored even if its range parsed.
                                        break;
                                    }
                                    int iCondition = 0;
                                    if (false == this.ChangeProfileStringToInt(strCondtion, ref iCondition))
                                    {
                                        return false;
                                    }
                                    valTemp.Add(iCondition);
                                }
                                conditionList.Add(valTemp);
                                break;
                            }
                        default:
                            {
                                return false;
                            }
                    }
                }
                if (0 != conditionList.Count)
                {
                    val.Add(new ST_MULTIPLECONDITION_RANGE_INFO(conditionList, rangeList));
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the same bracket rules as GetRangeTableInfo, but each bound entry holds a list of
        /// values: a plain number becomes one ST_RANGE_INFO_MULTIPLE with a null condition list,
        /// while a "$" bound becomes the values GetRefRangeInfoMultiple finds, each tagged with its
        /// conditions. Two entries are appended, lower then upper. Example: "[0,$(Blk.Lim.)]" adds
        /// a lower entry with the single value 0 and an upper entry with one value per usable row
        /// of the referenced table.
        /// </summary>
        public bool GetRangeTableInfoMultiple(string szSectionName, string szRangeStr, ST_RANGE_INFO_MULTIPLE_CONDITON stTempRange, string szVal, ref List<ST_RANGE_INFO_MULTIPLE_CONDITON> RangeList, int iKeyVal)
        {
            // 文字列から値・範囲を取得
            int iBracketS = szRangeStr.IndexOf(PROFILE_RANGE_MORE);
            int iComma = szRangeStr.IndexOf(PROFILE_RANGE_COMMA);
            int iBracketL = szRangeStr.IndexOf(PROFILE_RANGE_LESS);
            List<ST_RANGE_INFO_MULTIPLE> val = null;

            stTempRange.compareFlag = (int)EST_RANGE_COMPARE.EST_RANGE_COMPARE_UNDER_EQUAL;
            if (-1 == iBracketS)
            {// 以上もないなら
                // 未満のチェック
                iBracketS = szRangeStr.IndexOf(PROFILE_RANGE_OVER);
                if (-1 == iBracketS)
                {// 以上も・未満もないなら無限扱い（基本ないだろうけど・・・）
                    return false;
                }
                stTempRange.compareFlag = (int)EST_RANGE_COMPARE.EST_RANGE_COMPARE_UNDER;
            }
            if (-1 != iBracketS && -1 != iComma)
            {
                szVal = szRangeStr.Substring(iBracketS + 1, iComma - (iBracketS + 1));
                if (true == szVal.Contains("$"))
                {// 値に（”$”が含まれていたら）上記で調べた"ブロック":"項目"を調べる
                    if (false == GetRefRangeInfoMultiple(szSectionName, szVal, out val, false, iKeyVal))
                    {
                        return false;
                    }

                    stTempRange.rangeValue = val;
                }
                else
                {
                    // A new list is created for each literal bound, so the lower and upper entries
                    // never share a value list.
                    stTempRange.rangeValue = new List<ST_RANGE_INFO_MULTIPLE>();
                    stTempRange.rangeValue.Add(new ST_RANGE_INFO_MULTIPLE(null, int.Parse(szVal)));
                }
            }

            RangeList.Add(stTempRange);

            stTempRange.compareFlag = (int)EST_RANGE_COMPARE.EST_RANGE_COMPARE_MORE_EQUAL;
            if (-1 == iBracketL)
            {// 以下もないなら
                // 以下のチェック
                iBracketL = szRangeStr.IndexOf(PROFILE_RANGE_UNDER, iComma);
                if (-1 == iBracketL)
                {// 以下もないなら無限扱い（基本ないだろうけど・・・）
                    return false;
                }
                stTempRange.compareFlag = (int)EST_RANGE_COMPARE.EST_RANGE_COMPARE_MORE;

            }
            if (-1 != iBracketL && -1 != iComma)
            {
                szVal = szRangeStr.Substring(iComma + 1, iBracketL - (iComma + 1));
                if (true == szVal.Contains("$"))
                {// 値に（”$”が含まれていたら）上記で調べた"ブロック":"項目"を調べる
                    // bMinMaxFlg true takes upper values from the referenced item.
                    if (false == GetRefRangeInfoMultiple(szSectionName, szVal, out val, true, iKeyVal))
                    {
                        return false;
                    }

                    stTempRange.rangeValue = val;
                }
                else
                {
                    stTempRange.rangeValue = new List<ST_RANGE_INFO_MULTIPLE>();
                    stTempRange.rangeValue.Add(new ST_RANGE_INFO_MULTIPLE(null, int.Parse(szVal)));
                }
            }

            RangeList.Add(stTempRange);
            return true;
        }

        /// <summary>
        /// Resolves a "$" bound into a list of values. The part and element names are read as in
        /// GetRefRangeInfo and the element's ENUM-type item is examined: a range yields a single
        /// entry holding its min or max with no condition list; a condition reference yields one
        /// entry per row of GetMultipleConditionRefData, carrying that row's condition lists and
        /// the lower or upper number from its result text. iResultVal is a new list even when false
        /// is returned.
        /// </summary>
        public bool GetRefRangeInfoMultiple(string szSectionName, string szRangeStr, out List<ST_RANGE_INFO_MULTIPLE> iResultVal, bool bMinMaxFlg, int iKeyVal)
        {
            string szKeyPart = "";
            string szKeyElem = "";

            int iBracketS = szRangeStr.IndexOf(PROFILE_RANGE_MORE);
            int iPart = szRangeStr.IndexOf(PROFILE_RANGE_DOT);
            int iElem = szRangeStr.IndexOf(PROFILE_RANGE_DOT);
            int iBracketL = szRangeStr.IndexOf(PROFILE_RANGE_LESS);
            iResultVal = new List<ST_RANGE_INFO_MULTIPLE>();

            if (-1 == iBracketS)
            {// 以上もないなら
                // 未満のチェック
                iBracketS = szRangeStr.IndexOf(PROFILE_RANGE_OVER);
                // Without "[", the "(" has to be at index 1, right after the leading "$".
                if (1 != iBracketS)
                {
                    return false;
                }
            }
            if (-1 != iBracketS && -1 != iPart)
            {// "部品名$項目名"
                szKeyPart = szRangeStr.Substring(iBracketS + 1, iPart - (iBracketS + 1));
                iElem = szRangeStr.IndexOf(PROFILE_RANGE_DOT, iPart + 1);//デリミット
                szKeyElem = szRangeStr.Substring(iPart + 1, iElem - (iPart + 1));

                // プロファイルから上下限を取るパターン（動作条件）
                Mileria.GXW3.Utility.Managed.ProfileAnalyzer.ClrMSF_Profile_SectionInfo sectionInfo = m_ProfileData.Get(szSectionName);
                if (null == sectionInfo)
                {
                    return false;
                }
                Mileria.GXW3.Utility.Managed.ProfileAnalyzer.ClrMSF_Profile_PartInfo partInfo;
                partInfo = sectionInfo.Get(szKeyPart);
                if (null == partInfo)
                {
                    return false;
                }
                Mileria.GXW3.Utility.Managed.ProfileAnalyzer.ClrMSF_Profile_ElemInfo elemInfo = partInfo.Get(szKeyElem);
                if (null == elemInfo)
                {
                    return false;
                }
                Mileria.GXW3.Utility.Managed.ProfileAnalyzer.ClrMSF_Profile_ItemInfo itemInfo = elemInfo.Get((uint)EMSFDEF_PROFILE_ITEMTYPE.EMSFDEF_PROFILE_ITEMTYPE_ENUM);
                if (null == itemInfo)
                {
                    return false;
                }
                EMSFDEF_PROFILE_DATATYPE dataTypeENUM = (EMSFDEF_PROFILE_DATATYPE)itemInfo.CheckDataType();
                switch (dataTypeENUM)
                {
                    case EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_RANGE:
                        {
                            Mileria.GXW3.Utility.Managed.ProfileAnalyzer.ClrMsfProfileRangeData stRange = itemInfo.GetRangeData();
                            ST_RANGE_INFO_MULTIPLE stTempRange = new ST_RANGE_INFO_MULTIPLE();
                            if (false == bMinMaxFlg)
                            {
                                stTempRange.rangeValue = int.Parse(stRange.GetMinData());
                            }
                            else
                            {
                                stTempRange.rangeValue = int.Parse(stRange.GetMaxData());
                            }
                            iResultVal.Add(stTempRange);
                            break;
                        }
                    case EMSFDEF_PROFILE_DATATYPE.EMSFDEF_PROFILE_DATATYPE_CONDITION_REF:
                        {
                            List<ST_MULTIPLECONDITION_INFO> multiResult = new List<ST_MULTIPLECONDITION_INFO>();
                            // DEFAULT-only rows are already excluded, so each row here carries at
                            // least one condition list.
                            if (false == this.GetMultipleConditionRefData(itemInfo, ref multiResult))
                            {
                                return false;
                            }
                            foreach (ST_MULTIPLECONDITION_INFO info in multiResult)
                            {
                                string linkParamRng = info.result;

                                ST_RANGE_INFO_MULTIPLE stTempRange = new ST_RANGE_INFO_MULTIPLE();

                                iBracketS = linkParamRng.IndexOf(PROFILE_RANGE_MORE);//CONDと比較した最小値
                                int iComma = linkParamRng.IndexOf(PROFILE_RANGE_COMMA);
                                iBracketL = linkParamRng.IndexOf(PROFILE_RANGE_LESS);
                                // A row whose result text lacks both "[" and "(", or both "]" and
                                // ")", fails the whole reference, even though earlier rows were
                                // already added to iResultVal.
                                if (-1 == iBracketS)
                                {// 以上もないなら
                                    // 上記2点チェックで、未満もないならfalse
                                    iBracketS = linkParamRng.IndexOf(PROFILE_RANGE_OVER);
                                    if (-1 == iBracketS)
                                    {
                                        return false;
                                    }
                                }
                                if (-1 == iBracketL)
                                {// 以下もないなら
                                    // 上記2点チェックで、以下もないならfalse
                                    iBracketL = linkParamRng.IndexOf(PROFILE_RANGE_UNDER);
                                    if (-1 == iBracketL)
                                    {
                                        return false;
                                    }
                                }
                                if (false == bMinMaxFlg)
                                {
                                    if (-1 != iBracketS && -1 != iComma)
                                    {
                                        szRangeStr = linkParamRng.Substring(iBracketS + 1, iComma - (iBracketS + 1));
                                        // A lower bound that is itself another "$" reference is
                                        // not followed; that row simply adds no entry. Example:
                                        // result "[10,50]" adds 10, while "[$(X.Y.),50]" adds
                                        // nothing.
                                        if (!szRangeStr.Contains("$"))
                                        {
                                            stTempRange.rangeValue = int.Parse(szRangeStr);
                                            stTempRange.multipleConditionsList = info.multipleConditionsList;
                                            iResultVal.Add(stTempRange);
                                        }
                                    }
                                }
                                else
                                {
                                    if (-1 != iBracketL && -1 != iComma)
                                    {
                                        szRangeStr = linkParamRng.Substring(iComma + 1, iBracketL - (iComma + 1));
                                        // The same rule holds for upper bounds: result "[10,50]"
                                        // adds 50 with the row's conditions, while "[10,$(X.Y.)]"
                                        // adds nothing.
                                        if (!szRangeStr.Contains("$"))
                                        {
                                            stTempRange.rangeValue = int.Parse(szRangeStr);
                                            stTempRange.multipleConditionsList = info.multipleConditionsList;
                                            iResultVal.Add(stTempRange);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        return false;
                }
            }
            else
            {
                // Text with no dot cannot name a part and an element, so it fails.
                return false;
            }

            return true;
        }
    }
    #endregion
}
