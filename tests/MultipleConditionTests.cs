/*
 * Checks the two multiple-condition queries on the ".Multi" item of Unit2ch's "Params" part: how
 * each row's conditions come back, which rows are left out, how a table referenced from a bound is
 * resolved, and that both queries fail for an item that is not a condition table.
 */
#region Using Directives
using System.Collections.Generic;

using Xunit;
#endregion Using Directives

namespace Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Managed.UnitToolGroup.ProfileAccess.Tests
{
    /// <summary>
    /// GetEngUnitInfoForMultipleCondition and GetRangeInfoForMultipleCondition on Unit2ch.
    /// </summary>
    public class MultipleConditionTests
    {
        [Fact]
        public void GetEngUnitInfoForMultipleCondition_ExpandsTheConditionsOfEachRow()
        {
            using (ProfileAccessor accessor = TestProfile.Open("Unit2ch.xml"))
            {
                List<List<ST_MULTIPLECONDITION_INFO>> unitList = null;
                Assert.True(accessor.GetEngUnitInfoForMultipleCondition("Params", ".Multi", ref unitList));

                // Rows: "1,3" with "[2,4]"; "5" with DEFAULT; DEFAULT alone (left out).
                Assert.Equal(2, unitList[0].Count);
                // The range "[2,4]" comes back as every value from 2 to 4 inclusive, beside the
                // plain list 1,3.
                Assert.Equal(new[] { new List<int> { 1, 3 }, new List<int> { 2, 3, 4 } }, unitList[0][0].multipleConditionsList);
                Assert.Equal("mA", unitList[0][0].result);
                // The DEFAULT part of the row adds no condition list, so only [5] remains.
                Assert.Equal(new[] { new List<int> { 5 } }, unitList[0][1].multipleConditionsList);
                Assert.Equal("V", unitList[0][1].result);
                // unitList[1] is the second channel, which has exactly one row.
                Assert.Equal("mV", Assert.Single(unitList[1]).result);
            }
        }

        [Fact]
        public void GetRangeInfoForMultipleCondition_GivesTheBoundsOfEachRow_ResolvingAReferencedTable()
        {
            using (ProfileAccessor accessor = TestProfile.Open("Unit2ch.xml"))
            {
                List<List<ST_MULTIPLECONDITION_RANGE_INFO>> rangeList = null;
                Assert.True(accessor.GetRangeInfoForMultipleCondition("Params", ".Multi", ref rangeList));
                // Two channels are expected, and the first has two rows.
                Assert.Equal(2, rangeList.Count);
                Assert.Equal(2, rangeList[0].Count);

                // Row "[0,100]".
                List<ST_RANGE_INFO_MULTIPLE_CONDITON> plain = rangeList[0][0].rangeList;
                Assert.Equal(new[] { new List<int> { 0 } }, rangeList[0][0].multipleConditionsList);
                Assert.Equal((int)EST_RANGE_COMPARE.EST_RANGE_COMPARE_UNDER_EQUAL, plain[0].compareFlag);
                Assert.Equal(0, Assert.Single(plain[0].rangeValue).rangeValue);
                Assert.Equal((int)EST_RANGE_COMPARE.EST_RANGE_COMPARE_MORE_EQUAL, plain[1].compareFlag);
                Assert.Equal(100, Assert.Single(plain[1].rangeValue).rangeValue);

                // Row "[0,$(Limits.ByMode.)]": one upper value per row of the two-row table.
                List<ST_RANGE_INFO_MULTIPLE> upper = rangeList[0][1].rangeList[1].rangeValue;
                Assert.Equal(new[] { new List<int> { 1, 2 } }, rangeList[0][1].multipleConditionsList);
                // The referenced bound gives the values 50 and 5, one per table row, in row order.
                Assert.Equal(new[] { 50, 5 }, upper.ConvertAll(x => x.rangeValue));
                Assert.Equal(new[] { new List<int> { 0 } }, upper[0].multipleConditionsList);
                // Each value is expected with its own condition list, [0] and [1].
                Assert.Equal(new[] { new List<int> { 1 } }, upper[1].multipleConditionsList);
            }
        }

        [Fact]
        public void MultipleConditionQueries_FailWhenTheItemIsNotAConditionTable()
        {
            using (ProfileAccessor accessor = TestProfile.Open("Unit2ch.xml"))
            {
                List<List<ST_MULTIPLECONDITION_INFO>> unitList = null;
                List<List<ST_MULTIPLECONDITION_RANGE_INFO>> rangeList = null;
                // ".Scale" is not a condition table, so both queries return false.
                Assert.False(accessor.GetEngUnitInfoForMultipleCondition("Params", ".Scale", ref unitList));
                Assert.False(accessor.GetRangeInfoForMultipleCondition("Params", ".Scale", ref rangeList));
            }
        }
    }
}
