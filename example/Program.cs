/*
 * Runs each profile query once from the command line and prints what comes back. Main registers
 * one unit (profile path and type name) in EntityProvider.ProjectUnitList and initializes a
 * ProfileAccessor with that type name. It then prints the channel count and the diagnostic and
 * event lists, and calls PrintItem for each item name under the given part label. PrintItem runs
 * the five per-channel queries, and Report prints each query's name and decides whether its result
 * is printed. ForEachChannel walks the per-channel lists, numbering channels from CH1, and Pairs,
 * Compare and Conditions turn the entries into text.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;

using Mileria.GXW3.Entity.Managed;
using Mileria.GXW3.Entity.Managed.Base.Product;
#endregion Using Directives

namespace Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Managed.UnitToolGroup.ProfileAccess.Example
{
    /// <summary>
    /// The host's part: puts one unit into the project, opens it, and prints every query's result.
    /// Arguments: profile path, unit type name, BLOCK_PARAMETER part label, item names.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            // At least one item name is needed after the three fixed arguments. The exit code is 2
            // for bad usage, 1 when Initialize fails and 0 otherwise.
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: <profile.xml> <type name> <part label> <item name>...");
                return 2;
            }
            // The unit has to be in the project list before Initialize runs with the same type
            // name; InitializeTests shows that Initialize fails for a type name that no unit has.
            ST_PROFILE_UNIT_INFO unit = new ST_PROFILE_UNIT_INFO();
            unit.szProfileXml = args[0];
            unit.szTypeName = args[1];
            EntityProvider.ProjectUnitList.Add(unit);

            // The using block disposes the accessor on every way out, including the early return
            // after a failed Initialize.
            using (ProfileAccessor accessor = new ProfileAccessor())
            {
                if (!accessor.Initialize(args[1]))
                {
                    Console.Error.WriteLine("Initialize failed for " + args[1]);
                    return 1;
                }
                int iCH = 0;
                accessor.GetChannelCount(ref iCH);
                Console.WriteLine("channels: " + iCH);

                List<ST_ERROR_INFO> errorList = new List<ST_ERROR_INFO>();
                accessor.GetErrorInfo(ref errorList);
                foreach (ST_ERROR_INFO error in errorList)
                {
                    // The {0:X} format prints the code in hex, so code 26 prints as 0x1A.
                    Console.WriteLine("error 0x{0:X}: cause \"{1}\", remedy \"{2}\"", error.iErrorCode, error.szCause, error.szSolution);
                }
                List<ST_ALARM_INFO> alarmList = new List<ST_ALARM_INFO>();
                accessor.GetAlarmInfo(ref alarmList);
                foreach (ST_ALARM_INFO alarm in alarmList)
                {
                    Console.WriteLine("alarm 0x{0:X}: cause \"{1}\", remedy \"{2}\"", alarm.iAlarmCode, alarm.szCause, alarm.szSolution);
                }

                // Every argument from index 3 on is an item name, and all of them are looked up
                // under the same part label, args[2].
                foreach (string szName in args.Skip(3))
                {
                    PrintItem(accessor, args[2], szName);
                }
            }
            return 0;
        }

        /// <summary>
        /// Prints the five channel queries for one item, a line per channel and condition.
        /// </summary>
        private static void PrintItem(ProfileAccessor accessor, string szPart, string szName)
        {
            Console.WriteLine(szName + ":");

            // Each result list starts as null and the query fills it through ref; the list is only
            // read when Report passes on a true result.
            List<Dictionary<int, Dictionary<int, string>>> comboList = null;
            if (Report("GetRangeComboInfo", accessor.GetRangeComboInfo(szPart, szName, ref comboList)))
            {
                // Through covariance each channel's dictionary is walked as KeyValuePair entries,
                // so combo.Key is the condition key and combo.Value holds that condition's
                // choices.
                ForEachChannel(comboList, (szCH, combo) => Console.WriteLine("    {0} condition {1}: {2}", szCH, combo.Key, Pairs(combo.Value)));
            }
            List<Dictionary<int, Dictionary<int, List<ST_RANGE_INFO>>>> rangeList = null;
            if (Report("GetRangeInfo", accessor.GetRangeInfo(szPart, szName, ref rangeList)))
            {
                // Only the bounds stored under key 0 of each condition's inner dictionary are
                // printed.
                ForEachChannel(rangeList, (szCH, range) => Console.WriteLine("    {0} condition {1}: {2}", szCH, range.Key,
                    string.Join(", ", range.Value[0].Select(x => Compare(x.compareFlag) + " " + x.rangeValue))));
            }
            List<Dictionary<int, string>> unitList = null;
            if (Report("GetEngUnitInfo", accessor.GetEngUnitInfo(szPart, szName, ref unitList)))
            {
                // Index i of the list is channel i + 1, which matches the numbering ForEachChannel
                // uses for the other queries.
                for (int i = 0; i < unitList.Count; i++)
                {
                    Console.WriteLine("    CH{0}: {1}", i + 1, Pairs(unitList[i]));
                }
            }
            List<List<ST_MULTIPLECONDITION_INFO>> multiUnitList = null;
            if (Report("GetEngUnitInfoForMultipleCondition", accessor.GetEngUnitInfoForMultipleCondition(szPart, szName, ref multiUnitList)))
            {
                ForEachChannel(multiUnitList, (szCH, row) => Console.WriteLine("    {0} {1}: {2}", szCH, Conditions(row.multipleConditionsList), row.result));
            }
            List<List<ST_MULTIPLECONDITION_RANGE_INFO>> multiRangeList = null;
            if (Report("GetRangeInfoForMultipleCondition", accessor.GetRangeInfoForMultipleCondition(szPart, szName, ref multiRangeList)))
            {
                // Each bound prints its compare word and then its values joined by " / ", each
                // value followed by its own conditions. For example, flag 3 with 50 under [[0]]
                // and 5 under [[1]] prints "MORE_EQUAL 50[0] / 5[1]".
                ForEachChannel(multiRangeList, (szCH, row) => Console.WriteLine("    {0} {1}: {2}", szCH, Conditions(row.multipleConditionsList),
                    string.Join(", ", row.rangeList.Select(x => Compare(x.compareFlag) + " " +
                        string.Join(" / ", x.rangeValue.Select(y => y.rangeValue + Conditions(y.multipleConditionsList)))))));
            }
        }

        /// <summary>
        /// Prints the query name, adding ": returned false" on failure, and passes the result
        /// through so the caller prints details only for a query that succeeded.
        /// </summary>
        private static bool Report(string szQuery, bool bResult)
        {
            Console.WriteLine("  " + szQuery + (bResult ? "" : ": returned false"));
            return bResult;
        }

        /// <summary>
        /// The counter goes up after every channel, even an empty one, so the CH numbers keep
        /// matching list positions; an empty channel simply prints no lines.
        /// </summary>
        private static void ForEachChannel<T>(IEnumerable<IEnumerable<T>> channelList, Action<string, T> print)
        {
            int iCH = 1;
            foreach (IEnumerable<T> channel in channelList)
            {
                foreach (T entry in channel)
                {
                    print("CH" + iCH, entry);
                }
                iCH++;
            }
        }

        private static string Pairs(Dictionary<int, string> pairList)
        {
            // Pairs are printed in the dictionary's enumeration order, for example "1=mA, 2=V".
            return string.Join(", ", pairList.Select(x => x.Key + "=" + x.Value));
        }

        private static string Compare(int compareFlag)
        {
            // Flag 0 prints EQUAL. Other flags print the enum name without its prefix, so 1 gives
            // UNDER_EQUAL and 3 gives MORE_EQUAL; a value the enum does not define prints as its
            // number.
            return 0 == compareFlag ? "EQUAL" : ((EST_RANGE_COMPARE)compareFlag).ToString().Replace("EST_RANGE_COMPARE_", "");
        }

        private static string Conditions(List<List<int>> conditionList)
        {
            // Each inner list is bracketed and the results are joined with no separator, so
            // [[1,3],[2,3,4]] prints "[1,3][2,3,4]"; null gives an empty string.
            return null == conditionList ? "" : string.Concat(conditionList.Select(x => "[" + string.Join(",", x) + "]"));
        }
    }
}
