/*
 * Extension methods that turn a TimeSpan into short two-part text for display and build a TimeSpan
 * from an unsigned count of seconds. Both ToReadableString overloads rebuild the span from its
 * Days through Milliseconds parts, take the largest nonzero unit as the first part, remove it, and
 * take the next nonzero unit as the second part, dropping anything smaller. Only the out overload
 * splits days into months and weeks, using the EMFUtilityClass day constants, and it returns the
 * numbers and the unit labels separately. getTimeSpanFromUInt feeds that overload from EMF
 * counters whose uint values can exceed what a single TimeSpan seconds constructor accepts.
 */
using System;
using System.Linq;
using System.Text;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    /// <summary>
    /// For time readable
    /// Divides days into years, months, weeks, and days accordingto :
    /// - a year = 365 days
    /// - a month = 30 days
    /// - a week = 7 days
    /// TS --> 149 days, 21:49:37.410
    /// </summary>
    public static class TimeSpanExtention
    {
        /// <summary>
        /// Make the string for display ( --> 4months : 3day and 2hours )
        /// </summary>
        /// <param name="spanPrm">Time span value that will be converted to readable value</param>
        /// <returns>readable time/string</returns>
        public static String ToReadableString(this TimeSpan spanPrm)
        {
            String retStr = String.Empty;
            String first = String.Empty;
            String second = String.Empty;

            // Rebuilding from the parts drops ticks below one millisecond; Days here is the
            // whole-day count, with no split into months or weeks in this overload.
            TimeSpan span = new TimeSpan(spanPrm.Days, spanPrm.Hours, spanPrm.Minutes, spanPrm.Seconds, spanPrm.Milliseconds);

            #region Structure the first timespan value
            // The first part is the largest nonzero unit among days, hours and minutes. The days
            // case leaves the span intact because the second part reads only Hours, Minutes and
            // Seconds, which never include days; the other cases subtract their unit so the second
            // part moves on to the next one.
            if (span.Days > 0)
            {
                first = String.Format("{0}", String.Format("{0:0} " + EMFUtility.Days, span.Days));
            }
            else if (span.Hours > 0)
            {
                first = String.Format("{0}", String.Format("{0:0} " + EMFUtility.Hours, span.Hours));
                span = span.Subtract(new TimeSpan(span.Hours, 0, 0));
            }
            else if (span.Minutes > 0)
            {
                first = String.Format("{0}", String.Format("{0:0} " + EMFUtility.Minutes, span.Minutes));
                span = span.Subtract(new TimeSpan(0, span.Minutes, 0));
            }
            #endregion

            #region Structure the second timespan value
            // Example: 1 hour 20 minutes 5 seconds gives the first part from hours, the span drops
            // to 20 minutes 5 seconds, and the second part comes from minutes, joined with
            // EMFUtility.and; the seconds are dropped.
            if (span.Hours > 0)
            {
                second = String.Format("{0}", String.Format("{0:0} " + EMFUtility.Hours, span.Hours));
            }
            else if (span.Minutes > 0)
            {
                second = String.Format("{0}", String.Format("{0:0} " + EMFUtility.Minutes, span.Minutes));
            }
            else if (span.Seconds > 0)
            {
                second = String.Format("{0}", String.Format("{0:0} " + EMFUtility.Seconds, span.Seconds));
            }
            #endregion

            // With no first part (spans under one minute, zero or negative) the result is
            // EMFUtility.Unknown, even when the second part found seconds.
            if (!String.IsNullOrEmpty(first))
            {
                if (!String.IsNullOrEmpty(second))
                {
                    // Only 2
                    retStr = first + " " + EMFUtility.and + " " + second;
                }
                else
                {
                    // Only 1
                    retStr = retStr + first;
                }
            }
            else
            {
                // Unknown
                retStr = EMFUtility.Unknown;
            }

            // Removes a trailing comma and space, which could only come from the resource text at
            // the end of the result.
            if (retStr.EndsWith(", "))
            {
                retStr = retStr.Substring(0, retStr.Length - 2);
            }

            return retStr;
        }
        /// <summary>
        /// Convert TimeSpan value to Readable value for EMF UI
        /// </summary>
        /// <param name="spanPrm">TimeSpan</param>
        /// <param name="UnitsParam">The Units</param>
        /// <returns>Readable value -->  123:12:02 (Days:Time)</returns>
        public static String ToReadableString(this TimeSpan spanPrm, out String UnitsParam) // for EMF UI..
        {
            String retStr = String.Empty;
            String first = String.Empty;
            String second = String.Empty;
            StringBuilder retBuffer = new StringBuilder("");

            TimeSpan span = new TimeSpan(spanPrm.Days, spanPrm.Hours, spanPrm.Minutes, spanPrm.Seconds, spanPrm.Milliseconds);
            #region Make firsth compare string
            // monthCount stays 0 unless the first part is months; the second part uses it to
            // decide whether leftover days are shown as weeks.
            long monthCount = 0;
            if (span.Days > 0)
            {
                // checking months
                if (span.Days >= EMFUtilityClass.DAYS_PER_MONTH)
                {
                    // Example: 75 days 4 hours gives monthCount 2 by integer division by 30,
                    // leaving 15 days 4 hours for the second part.
                    monthCount = span.Days / EMFUtilityClass.DAYS_PER_MONTH;
                    first = String.Format("{0}", String.Format("{0:0} ", monthCount));
                    span = span.Subtract(new TimeSpan((int)(monthCount * EMFUtilityClass.DAYS_PER_MONTH), 0, 0, 0));
                    retBuffer.Append(EMFUtility.Months);
                }
                // checking weeks
                else if (span.Days >= EMFUtilityClass.DAYS_PER_WEEK)
                {
                    // Reached only for 7 to 29 days; removing whole weeks leaves 0 to 6 days,
                    // which the second part shows as days.
                    long weekCount = span.Days / EMFUtilityClass.DAYS_PER_WEEK;
                    first = String.Format("{0}", String.Format("{0:0} ", weekCount));
                    span = span.Subtract(new TimeSpan((int)(weekCount * EMFUtilityClass.DAYS_PER_WEEK), 0, 0, 0));
                    retBuffer.Append(EMFUtility.Weeks);
                }
                else
                {
                    // One to six days: all days are removed, so the second part comes from hours,
                    // minutes or seconds.
                    first = String.Format("{0}", String.Format("{0:0} ", span.Days));
                    span = span.Subtract(new TimeSpan(span.Days, 0, 0, 0));
                    retBuffer.Append(EMFUtility.Days);
                }
            }
            else if (span.Hours > 0)
            {
                first = String.Format("{0}", String.Format("{0:0} ", span.Hours));
                span = span.Subtract(new TimeSpan(span.Hours, 0, 0));
                retBuffer.Append(EMFUtility.Hours);
            }
            else if (span.Minutes > 0)
            {
                first = String.Format("{0}", String.Format("{0:0} ", span.Minutes));
                span = span.Subtract(new TimeSpan(0, span.Minutes, 0));
                retBuffer.Append(EMFUtility.Minutes);
            }
            #endregion

            #region Create second part of the display string
            bool secondFromDays = false;
            // After months, 7 to 29 leftover days are shown as whole weeks, dropping the remaining
            // days and hours; fewer than 7 are shown as days. Continuing 75 days 4 hours: 15 days
            // gives 2 weeks and the label pairs Months with Weeks, while 33 days would leave 3
            // days and pair Months with Days.
            if (span.Days > 0)
            {
                // Months
                if (span.Days >= (EMFUtilityClass.DAYS_PER_WEEK) &&
                    monthCount != 0)
                {
                    long weekCount = span.Days / EMFUtilityClass.DAYS_PER_WEEK;
                    second = String.Format("{0}", String.Format("{0:0} ", weekCount));
                    retBuffer.Append(" : " + EMFUtility.Weeks);
                    secondFromDays = true;
                }
                else if ((span.Days / EMFUtilityClass.DAYS_PER_WEEK) == 0)
                {
                    // Weeks
                    second = String.Format("{0}", String.Format("{0:0} ", span.Days));
                    retBuffer.Append(" : " + EMFUtility.Days);
                    secondFromDays = true;
                }
            }
            // Without a day-based second part, the next nonzero of hours, minutes and seconds is
            // used; if all are zero the second part is 0 seconds, so the second part and its label
            // are always filled.
            if (!secondFromDays)
            {
                if (span.Hours > 0)
                {
                    second = String.Format("{0}", String.Format("{0:0} ", span.Hours));
                    retBuffer.Append(" : " + EMFUtility.Hours);
                }
                else if (span.Minutes > 0)
                {
                    second = String.Format("{0}", String.Format("{0:0} ", span.Minutes));
                    retBuffer.Append(" : " + EMFUtility.Minutes);
                }
                else if (span.Seconds > 0)
                {
                    second = String.Format("{0}", String.Format("{0:0} ", span.Seconds));
                    retBuffer.Append(" : " + EMFUtility.Seconds);
                }
                else
                {
                    second = String.Format("{0}", String.Format("{0:0} ", span.Seconds));
                    retBuffer.Append(" : " + EMFUtility.Seconds);
                }
            }
            #endregion

            #region Check if first and second is empty or not
            // Since the second part is always filled, the result is empty exactly when there is no
            // first part, that is, for spans under one minute, zero or negative; each number keeps
            // the trailing space from its format, so two months and two weeks read as "2  : 2 ".
            if (!String.IsNullOrEmpty(first) && !String.IsNullOrEmpty(second))
            {
                retStr = first + " : " + second;
                if (retStr.EndsWith(", "))
                {
                    retStr = retStr.Substring(0, retStr.Length - 2);
                }
            }
            else { retStr = String.Empty; }
            #endregion

            #region Check if retBuffer (retStr param) is not null or empty.. if so, CLOSE it...
            // The second part always appends a label, so this test always holds and UnitsParam is
            // always parenthesized; when there is no first part it is only the " : " separator and
            // EMFUtility.Seconds inside the brackets.
            if (!String.IsNullOrEmpty(retBuffer.ToString()))
            {
                retBuffer = new StringBuilder("(" + retBuffer); // prefix            
                retBuffer.Append(")"); // surfix
            }
            UnitsParam = retBuffer.ToString();
            #endregion

            return retStr;
        }

        /// <summary>
        /// Convert TimeSpan value from UInt
        /// </summary>
        /// <param name="spanPrm">TimeSpan value</param>
        /// <param name="SecondsParam">seconds</param>
        /// <returns>TimeSpan</returns>
        public static TimeSpan getTimeSpanFromUInt(this TimeSpan spanPrm, uint SecondsParam)
        {
            TimeSpan retSpan = new TimeSpan(0, 0, 0);
            // TimeSpan's hours-minutes-seconds constructor takes int, so counts above int.MaxValue
            // are added in int.MaxValue chunks; the loop runs at most twice, since uint.MaxValue
            // is twice int.MaxValue plus one. Example: 3000000000 seconds adds one chunk of
            // 2147483647 and then the remaining 852516353.
            uint seconds = SecondsParam;

            // If it comes over Int... 2147483647
            while (seconds > int.MaxValue)
            {
                seconds -= int.MaxValue;
                retSpan = retSpan.Add(new TimeSpan(0, 0, int.MaxValue));
            }

            retSpan = retSpan.Add(new TimeSpan(0, 0, (int)seconds));

            return retSpan;
        }
    }
}
