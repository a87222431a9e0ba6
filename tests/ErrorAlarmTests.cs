/*
 * Checks the diagnostic and event queries against the test profiles, and checks the parsing of
 * decimal and hex profile text into integers.
 */
#region Using Directives
using System.Collections.Generic;

using Xunit;
#endregion Using Directives

namespace Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Managed.UnitToolGroup.ProfileAccess.Tests
{
    /// <summary>
    /// GetErrorInfo, GetAlarmInfo and ChangeProfileStringToInt.
    /// </summary>
    public class ErrorAlarmTests
    {
        [Fact]
        public void GetErrorInfo_GivesTheDiagnosticCodesInProfileOrder()
        {
            using (ProfileAccessor accessor = TestProfile.Open("Unit2ch.xml"))
            {
                List<ST_ERROR_INFO> errorList = new List<ST_ERROR_INFO>();
                Assert.True(accessor.GetErrorInfo(ref errorList));

                // The codes are expected in profile order (26, 300, 7) and not sorted; the third
                // entry has "-" as both its cause and its remedy.
                Assert.Equal(new[] { 26, 300, 7 }, errorList.ConvertAll(x => x.iErrorCode));
                Assert.Equal(new[] { "Cause A", "Cause B", "-" }, errorList.ConvertAll(x => x.szCause));
                Assert.Equal(new[] { "Remedy A", "Remedy B", "-" }, errorList.ConvertAll(x => x.szSolution));
            }
        }

        [Fact]
        public void GetAlarmInfo_GivesTheWarningCodesOnly()
        {
            using (ProfileAccessor accessor = TestProfile.Open("Unit2ch.xml"))
            {
                List<ST_ALARM_INFO> alarmList = new List<ST_ALARM_INFO>();
                Assert.True(accessor.GetAlarmInfo(ref alarmList));

                // Exactly one entry is expected even though the same profile yields three
                // diagnostic codes, so the two queries must not mix their entries. 0x800 is 2048.
                ST_ALARM_INFO alarm = Assert.Single(alarmList);
                Assert.Equal(0x800, alarm.iAlarmCode);
                Assert.Equal("Warn cause", alarm.szCause);
                Assert.Equal("Warn remedy", alarm.szSolution);
            }
        }

        [Fact]
        public void GetErrorInfoAndGetAlarmInfo_GiveEmptyListsWithoutHardwareSec()
        {
            using (ProfileAccessor accessor = TestProfile.Open("Unit4ch.xml"))
            {
                List<ST_ERROR_INFO> errorList = new List<ST_ERROR_INFO>();
                List<ST_ALARM_INFO> alarmList = new List<ST_ALARM_INFO>();
                // A profile without the hardware section counts as success and gives empty lists,
                // not a false result.
                Assert.True(accessor.GetErrorInfo(ref errorList));
                Assert.True(accessor.GetAlarmInfo(ref alarmList));
                Assert.Empty(errorList);
                Assert.Empty(alarmList);
            }
        }

        [Fact]
        public void ChangeProfileStringToInt_ReadsDecimalAndHex_AndKeepsTheValueOnBadText()
        {
            // This conversion needs no Initialize, so a bare accessor is enough.
            ProfileAccessor accessor = new ProfileAccessor();
            int iData = 0;
            // Trace: "0x1A" is read as hex and gives 26. "1A" with the third argument true is also
            // read as hex and gives 26. "12" gives 12 in decimal. Without that flag, "1A" and
            // "0xZZ" both fail.
            Assert.True(accessor.ChangeProfileStringToInt("0x1A", ref iData));
            Assert.Equal(26, iData);
            Assert.True(accessor.ChangeProfileStringToInt("1A", ref iData, true));
            Assert.Equal(26, iData);
            Assert.True(accessor.ChangeProfileStringToInt("12", ref iData));
            Assert.Equal(12, iData);
            Assert.False(accessor.ChangeProfileStringToInt("1A", ref iData));
            Assert.False(accessor.ChangeProfileStringToInt("0xZZ", ref iData));
            // The failed conversions leave iData at 12, the last good value.
            Assert.Equal(12, iData);
        }
    }
}
