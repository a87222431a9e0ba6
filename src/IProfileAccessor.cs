#region Using Directives
using System.Collections.Generic;
#endregion Using Directives

namespace Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Managed.UnitToolGroup.ProfileAccess
{
    /// <summary>
    /// ユニット設定ダイアログがプロファイルに問い合わせる処理
    /// </summary>
    public interface IProfileAccessor
    {
        /// <summary>
        /// プロファイルの初期化
        /// </summary>
        bool Initialize(string szTypeName);

        /// <summary>
        /// チャンネル数の取得
        /// </summary>
        bool GetChannelCount(ref int chCount);

        /// <summary>
        /// ユニット診断情報の取得
        /// </summary>
        bool GetErrorInfo(ref List<ST_ERROR_INFO> stErrorInfoList);

        /// <summary>
        /// ユニットイベント履歴情報の取得
        /// </summary>
        bool GetAlarmInfo(ref List<ST_ALARM_INFO> stAlarmInfoList);

        /// <summary>
        /// コンボボックスの選択肢の取得
        /// </summary>
        bool GetRangeComboInfo(string szPartLabel, string szName_ItemLabel, ref List<Dictionary<int, Dictionary<int, string>>> Dictionary_CHVal);

        /// <summary>
        /// 入力欄の有効範囲の取得
        /// </summary>
        bool GetRangeInfo(string szPartLabel, string szName_ItemLabel, ref List<Dictionary<int, Dictionary<int, List<ST_RANGE_INFO>>>> Dictionary_CHVal);

        /// <summary>
        /// 工業単位の取得
        /// </summary>
        bool GetEngUnitInfo(string szPartLabel, string szName_ItemLabel, ref List<Dictionary<int, string>> Dictionary_CHVal);

        /// <summary>
        /// 工業単位の取得（複数条件）
        /// </summary>
        bool GetEngUnitInfoForMultipleCondition(string szPartLabel, string szName_ItemLabel, ref List<List<ST_MULTIPLECONDITION_INFO>> StructList_CHVal);

        /// <summary>
        /// 入力欄の有効範囲の取得（複数条件）
        /// </summary>
        bool GetRangeInfoForMultipleCondition(string szPartLabel, string szName_ItemLabel, ref List<List<ST_MULTIPLECONDITION_RANGE_INFO>> StructList_CHVal);
    }
}
