// CommonLib: written from what SBCommonLib calls of it.
using System;
using System.Globalization;

namespace CommonLib
{
    /// <summary>
    /// A wall-clock time kept field by field, as the Win32 SYSTEMTIME. A struct, so assignments
    /// copy it. Comparisons go field by field, so an empty value (year 0) compares without throwing.
    /// </summary>
    public struct SYSTEM_TIME
    {
        /// <summary>
        /// A 24-hour layout used with the invariant culture. GetFormattedString, ParseExact and the
        /// DateTime extension all share it, so text written by one parses with the other.
        /// </summary>
        public const string FORMAT = "yyyy-MM-dd HH:mm:ss";

        public int wYear;
        public int wMonth;
        public int wDay;
        public int wHour;
        public int wMinute;
        public int wSecond;
        /// <summary>
        /// Daylight saving flag of this time, kept as the caller gave it.
        /// </summary>
        public int wDST;

        /// <summary>
        /// Fields are stored unchecked; an impossible date only fails once ToDateTime is called.
        /// </summary>
        public SYSTEM_TIME(int year, int month, int day, int hour, int minute, int second, int dst)
        {
            wYear = year;
            wMonth = month;
            wDay = day;
            wHour = hour;
            wMinute = minute;
            wSecond = second;
            wDST = dst;
        }

        /// <summary>
        /// Milliseconds and the DateTime's Kind are dropped, and wDST starts at 0.
        /// </summary>
        public SYSTEM_TIME(DateTime dt)
            : this(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, 0)
        {
        }

        public int Hour { get { return wHour; } }
        public int Minute { get { return wMinute; } }
        public TimeSpan TimeOfDay { get { return new TimeSpan(wHour, wMinute, wSecond); } }

        public DateTime ToDateTime()
        {
            // DateTime rejects year 0 and other out-of-range fields with
            // ArgumentOutOfRangeException, so an empty value throws here, as does everything that
            // goes through here.
            return new DateTime(wYear, wMonth, wDay, wHour, wMinute, wSecond);
        }

        public SYSTEM_TIME AddSeconds(int seconds)
        {
            // Going through DateTime carries overflow across fields: 23:59:30 plus 45 seconds
            // becomes 00:00:15 on the next day. wDST is copied back because this constructor sets
            // it to 0.
            SYSTEM_TIME ret = new SYSTEM_TIME(ToDateTime().AddSeconds(seconds));
            ret.wDST = wDST;
            return ret;
        }

        public string GetFormattedString()
        {
            return ToDateTime().GetFormattedString();
        }

        public static SYSTEM_TIME ParseExact(string s)
        {
            // Throws FormatException when the text does not match FORMAT exactly; the result has
            // wDST 0.
            return new SYSTEM_TIME(DateTime.ParseExact(s, FORMAT, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Compares field by field from year down to second, and the first difference decides.
        /// Against 09:59:59, 10:05:00 is greater because the hour is checked before the minute.
        /// wDST is never compared.
        /// </summary>
        private static int Compare(SYSTEM_TIME a, SYSTEM_TIME b)
        {
            int[] lhs = { a.wYear, a.wMonth, a.wDay, a.wHour, a.wMinute, a.wSecond };
            int[] rhs = { b.wYear, b.wMonth, b.wDay, b.wHour, b.wMinute, b.wSecond };
            for (int i = 0; i < lhs.Length; i++)
            {
                if (lhs[i] != rhs[i])
                    return lhs[i].CompareTo(rhs[i]);
            }
            return 0;
        }

        /// <summary>
        /// Because Compare skips wDST, two times that differ only in that flag are equal here.
        /// </summary>
        public static bool operator ==(SYSTEM_TIME a, SYSTEM_TIME b) { return Compare(a, b) == 0; }
        public static bool operator !=(SYSTEM_TIME a, SYSTEM_TIME b) { return Compare(a, b) != 0; }
        public static bool operator <(SYSTEM_TIME a, SYSTEM_TIME b) { return Compare(a, b) < 0; }
        public static bool operator >(SYSTEM_TIME a, SYSTEM_TIME b) { return Compare(a, b) > 0; }
        public static bool operator <=(SYSTEM_TIME a, SYSTEM_TIME b) { return Compare(a, b) <= 0; }
        public static bool operator >=(SYSTEM_TIME a, SYSTEM_TIME b) { return Compare(a, b) >= 0; }
    }

    public static class DateTimeExtension
    {
        public static string GetFormattedString(this DateTime dt)
        {
            return dt.ToString(SYSTEM_TIME.FORMAT, CultureInfo.InvariantCulture);
        }

        public static string DateTimeToYYYYMMDDNHHMMSS(this DateTime dt)
        {
            // Digits only within the date and within the time, with one space between them.
            return dt.ToString("yyyyMMdd HHmmss", CultureInfo.InvariantCulture);
        }
    }
}
