/*
 * Declares the value types that the profile queries return: diagnostic and event entries, range
 * bounds with a compare flag, and rows of multiple-condition tables, whose conditions are lists of
 * integer lists. Because these structs hold List references, copying a struct shares its lists
 * rather than duplicating them.
 */
#region Using Directives
using System.Collections.Generic;
#endregion Using Directives

namespace Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Managed.UnitToolGroup.ProfileAccess
{
    /// <summary>
    /// ユニット診断情報（エラーコード・原因・処置）
    /// </summary>
    public struct ST_ERROR_INFO
    {
        public int iErrorCode;
        public string szCause;
        public string szSolution;
    }

    /// <summary>
    /// ユニットイベント履歴情報（イベントコード・原因・処置）
    /// </summary>
    public struct ST_ALARM_INFO
    {
        public int iAlarmCode;
        public string szCause;
        public string szSolution;
    }

    /// <summary>
    /// 範囲の比較方法。0は列挙値との一致を表すので、ここでは使わない
    /// </summary>
    public enum EST_RANGE_COMPARE
    {
        EST_RANGE_COMPARE_UNDER_EQUAL = 1,
        /// <summary>
        /// Values without an explicit number continue from 1, so UNDER is 2, MORE_EQUAL is 3 and
        /// MORE is 4.
        /// </summary>
        EST_RANGE_COMPARE_UNDER,
        EST_RANGE_COMPARE_MORE_EQUAL,
        EST_RANGE_COMPARE_MORE,
    }

    /// <summary>
    /// 範囲の境界（比較方法・値）
    /// </summary>
    public struct ST_RANGE_INFO
    {
        /// <summary>
        /// Kept as an int rather than the enum so that 0 can be carried. MultipleConditionTests
        /// expects the lower bound of "[0,100]" to have UNDER_EQUAL and the upper bound MORE_EQUAL.
        /// </summary>
        public int compareFlag;
        public int rangeValue;

        public ST_RANGE_INFO(int compareFlag, int rangeValue)
        {
            this.compareFlag = compareFlag;
            this.rangeValue = rangeValue;
        }
    }

    /// <summary>
    /// 複数条件の行（条件リスト・結果）
    /// </summary>
    public struct ST_MULTIPLECONDITION_INFO
    {
        /// <summary>
        /// Holds one inner list of accepted values per condition; the tests expect "1,3" with
        /// "[2,4]" to come back as [[1,3],[2,3,4]].
        /// </summary>
        public List<List<int>> multipleConditionsList;
        public string result;

        public ST_MULTIPLECONDITION_INFO(List<List<int>> multipleConditionsList, string result)
        {
            this.multipleConditionsList = multipleConditionsList;
            this.result = result;
        }
    }

    /// <summary>
    /// 複数条件の行の範囲（条件リスト・下限と上限）
    /// </summary>
    public struct ST_MULTIPLECONDITION_RANGE_INFO
    {
        public List<List<int>> multipleConditionsList;
        public List<ST_RANGE_INFO_MULTIPLE_CONDITON> rangeList;

        public ST_MULTIPLECONDITION_RANGE_INFO(List<List<int>> multipleConditionsList, List<ST_RANGE_INFO_MULTIPLE_CONDITON> rangeList)
        {
            this.multipleConditionsList = multipleConditionsList;
            this.rangeList = rangeList;
        }
    }

    /// <summary>
    /// 複数条件の範囲の境界（比較方法・条件ごとの値）
    /// </summary>
    public struct ST_RANGE_INFO_MULTIPLE_CONDITON
    {
        public int compareFlag;
        /// <summary>
        /// A plain bound holds a single entry here. A bound taken from a referenced table holds one
        /// entry per table row, each with its own conditions.
        /// </summary>
        public List<ST_RANGE_INFO_MULTIPLE> rangeValue;
    }

    /// <summary>
    /// 条件ごとの境界値（条件リスト・値）
    /// </summary>
    public struct ST_RANGE_INFO_MULTIPLE
    {
        public List<List<int>> multipleConditionsList;
        public int rangeValue;

        public ST_RANGE_INFO_MULTIPLE(List<List<int>> multipleConditionsList, int rangeValue)
        {
            this.multipleConditionsList = multipleConditionsList;
            this.rangeValue = rangeValue;
        }
    }
}
