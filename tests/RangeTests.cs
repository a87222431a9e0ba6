/*
 * Checks the channel queries of ProfileAccessor against the profile Unit2ch.xml. Each test opens a
 * fresh accessor through TestProfile.Open, which asserts that Initialize succeeds, and disposes it
 * when its using block ends. Results come back through ref lists that hold one element per
 * channel. In each element the outer key is the condition and the inner key 0 holds the entry the
 * tests read. Bound builds the expected range entries.
 */
#region Using Directives
using System.Collections.Generic;

using Xunit;
#endregion Using Directives

namespace Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Managed.UnitToolGroup.ProfileAccess.Tests
{
    /// <summary>
    /// GetRangeComboInfo, GetRangeInfo and GetEngUnitInfo on the channels of Unit2ch.
    /// </summary>
    public class RangeTests
    {
        /// <summary>
        /// The comparison is cast because ST_RANGE_INFO takes it as an int. The asserts below show
        /// that a "[" lower end gives UNDER_EQUAL and a "(" gives UNDER, and that a "]" upper end
        /// gives MORE_EQUAL and a ")" gives MORE.
        /// </summary>
        private static ST_RANGE_INFO Bound(EST_RANGE_COMPARE compare, int iValue)
        {
            return new ST_RANGE_INFO((int)compare, iValue);
        }

        [Fact]
        public void GetRangeComboInfo_GivesEnumOptionsAndConditionColumnsPerChannel()
        {
            using (ProfileAccessor accessor = TestProfile.Open("Unit2ch.xml"))
            {
                // The list starts null and is filled through ref. It is reused for the .Limit
                // query, whose asserts see only that query's conditions 0 and 1.
                List<Dictionary<int, Dictionary<int, string>>> comboList = null;
                Assert.True(accessor.GetRangeComboInfo("Params", ".Mode", ref comboList));
                Assert.Equal(2, comboList.Count);
                // The enum options are keyed by their values, so the keys can have gaps, as here
                // with 0, 1 and 16.
                Assert.Equal(new Dictionary<int, string> { { 0, "0-10V" }, { 1, "4-20mA" }, { 16, "OFF" } }, comboList[0][0]);
                Assert.Equal(new Dictionary<int, string> { { 0, "0-5V" } }, comboList[1][0]);

                // The DEFAULT row of the condition table is left out.
                Assert.True(accessor.GetRangeComboInfo("Params", ".Limit", ref comboList));
                Assert.Equal(new[] { 0, 1 }, comboList[0].Keys);
                // The combo text keeps the $(...) reference as written, while GetRangeInfo on the
                // same name resolves it to 500.
                Assert.Equal("[0,$(Limits.Max.)]", comboList[0][0][0]);
                Assert.Equal("($(Limits.ByMode.),100]", comboList[0][1][0]);
                // Channel 1 has only one condition, so Assert.Single checks that count and yields
                // its entry.
                Assert.Equal("[0,200]", Assert.Single(comboList[1]).Value[0]);
            }
        }

        [Fact]
        public void GetRangeInfo_GivesPlainRangesPerChannel()
        {
            using (ProfileAccessor accessor = TestProfile.Open("Unit2ch.xml"))
            {
                List<Dictionary<int, Dictionary<int, List<ST_RANGE_INFO>>>> rangeList = null;
                Assert.True(accessor.GetRangeInfo("Params", ".Scale", ref rangeList));
                // On channel 0 both ends are closed. On channel 1 both are open, so the
                // comparisons are UNDER and MORE, and the lower end is negative.
                Assert.Equal(new[] { Bound(EST_RANGE_COMPARE.EST_RANGE_COMPARE_UNDER_EQUAL, 0), Bound(EST_RANGE_COMPARE.EST_RANGE_COMPARE_MORE_EQUAL, 100) }, rangeList[0][0][0]);
                Assert.Equal(new[] { Bound(EST_RANGE_COMPARE.EST_RANGE_COMPARE_UNDER, -10), Bound(EST_RANGE_COMPARE.EST_RANGE_COMPARE_MORE, 10) }, rangeList[1][0][0]);
            }
        }

        [Fact]
        public void GetRangeInfo_GivesEveryValueOfAnEnum()
        {
            using (ProfileAccessor accessor = TestProfile.Open("Unit2ch.xml"))
            {
                List<Dictionary<int, Dictionary<int, List<ST_RANGE_INFO>>>> rangeList = null;
                Assert.True(accessor.GetRangeInfo("Params", ".Mode", ref rangeList));
                // Each enum value becomes an entry that pairs comparison 0 with the value itself,
                // in order: 0, 1, 16.
                Assert.Equal(new[] { new ST_RANGE_INFO(0, 0), new ST_RANGE_INFO(0, 1), new ST_RANGE_INFO(0, 16) }, Assert.Single(rangeList[0]).Value[0]);
                Assert.Equal(new[] { new ST_RANGE_INFO(0, 0) }, rangeList[1][0][0]);
            }
        }

        [Fact]
        public void GetRangeInfo_GivesABoundPairPerCondition_ResolvingReferencedBounds()
        {
            using (ProfileAccessor accessor = TestProfile.Open("Unit2ch.xml"))
            {
                List<Dictionary<int, Dictionary<int, List<ST_RANGE_INFO>>>> rangeList = null;
                Assert.True(accessor.GetRangeInfo("Params", ".Limit", ref rangeList));
                // These condition keys match the ones GetRangeComboInfo gave for .Limit.
                Assert.Equal(new[] { 0, 1 }, rangeList[0].Keys);
                // Condition 0: the upper bound is the maximum of the range at Limits.Max.
                Assert.Equal(new[] { Bound(EST_RANGE_COMPARE.EST_RANGE_COMPARE_UNDER_EQUAL, 0), Bound(EST_RANGE_COMPARE.EST_RANGE_COMPARE_MORE_EQUAL, 500) }, rangeList[0][0][0]);
                // Condition 1: the lower bound is the minimum of row 1 of the table at Limits.ByMode.
                Assert.Equal(new[] { Bound(EST_RANGE_COMPARE.EST_RANGE_COMPARE_UNDER, -5), Bound(EST_RANGE_COMPARE.EST_RANGE_COMPARE_MORE_EQUAL, 100) }, rangeList[0][1][0]);
                Assert.Equal(new[] { Bound(EST_RANGE_COMPARE.EST_RANGE_COMPARE_UNDER_EQUAL, 0), Bound(EST_RANGE_COMPARE.EST_RANGE_COMPARE_MORE_EQUAL, 200) }, Assert.Single(rangeList[1]).Value[0]);

                // "($(Limits.ByMode.),400)": the ")" that closes the range is the last one, not the reference's.
                Assert.True(accessor.GetRangeInfo("Params", ".Span", ref rangeList));
                // The lower end -50 comes from the resolved reference. The final ")" makes 400 an
                // open upper bound, which gives MORE.
                Assert.Equal(new[] { Bound(EST_RANGE_COMPARE.EST_RANGE_COMPARE_UNDER, -50), Bound(EST_RANGE_COMPARE.EST_RANGE_COMPARE_MORE, 400) }, rangeList[0][0][0]);
            }
        }

        [Fact]
        public void GetEngUnitInfo_GivesTheUnitOfEachConditionPerChannel()
        {
            using (ProfileAccessor accessor = TestProfile.Open("Unit2ch.xml"))
            {
                List<Dictionary<int, string>> unitList = null;
                Assert.True(accessor.GetEngUnitInfo("Params", ".Limit", ref unitList));
                // The units are keyed by the same condition indexes as the .Limit ranges, so
                // channel 1 has one unit.
                Assert.Equal(new Dictionary<int, string> { { 0, "V" }, { 1, "mA" } }, unitList[0]);
                Assert.Equal(new Dictionary<int, string> { { 0, "mV" } }, unitList[1]);
            }
        }

        [Fact]
        public void ChannelQueries_FailForANameThatThePartDoesNotHold()
        {
            using (ProfileAccessor accessor = TestProfile.Open("Unit2ch.xml"))
            {
                List<Dictionary<int, Dictionary<int, string>>> comboList = null;
                List<Dictionary<int, Dictionary<int, List<ST_RANGE_INFO>>>> rangeList = null;
                List<Dictionary<int, string>> unitList = null;
                // All three queries return false for an unknown name. The lists are not examined
                // after a failure.
                Assert.False(accessor.GetRangeComboInfo("Params", ".None", ref comboList));
                Assert.False(accessor.GetRangeInfo("Params", ".None", ref rangeList));
                Assert.False(accessor.GetEngUnitInfo("Params", ".None", ref unitList));
            }
        }
    }
}
