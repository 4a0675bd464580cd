/*
 * Represents moments as whole seconds counted from DateTime.MinValue, taking the present from
 * local DateTime.Now. These counts are used to test deadlines and to compute targets a number of
 * days or months away. Conversion goes through ticks at ten million per second, so any sub-second
 * part is dropped and every round trip lands on a whole second.
 */
using System;

namespace Generic.Util
{
    public class CDateTime
    {
        #region Private Members
       
        private const long NanosecondsInOneSecond = 1000000000;
        private const long TicksInOneSecond = 10000000; //100ns
        
        #endregion
 
        #region Static Methods
        
        #region Time manipulation

        public static long TicksToSeconds(long ticks)
        {
            // Integer division truncates, so 15,000,000 ticks give 1 second.
            return (ticks / TicksInOneSecond);
        }

        public static long SecondsToTicks(long seconds)
        {
            return seconds * TicksInOneSecond;
        }

        public static long ToSeconds(DateTime dt)
        {
            return TicksToSeconds(dt.Ticks);
        }

        public static DateTime SecondsToDateTime(long seconds)
        {
            long ticks = SecondsToTicks(seconds);
            // Negative seconds, or seconds past DateTime.MaxValue, make the constructor throw.
            DateTime dt = new DateTime(ticks);

            return dt;
        }

        public static TimeSpan TimeLeft(long seconds1, long seconds0)
        {
            DateTime dt1 = SecondsToDateTime(seconds1);
            DateTime dt0 = SecondsToDateTime(seconds0);

            // Positive when seconds1 is later: 100 and 40 give 60 seconds.
            TimeSpan ts = dt1.Subtract(dt0);
            return ts; 
        }

        #endregion Time manipulation

        public static long GetNowDateTimeInSeconds()
        {
            DateTime t1 = DateTime.Now;
            return ToSeconds(t1);
        }

        public static long GetNowDateTimeInMilliseconds()
        {
            // Built from whole seconds, so the last three digits are always zero.
            return 1000 * GetNowDateTimeInSeconds();
        }

        public static DateTime GetNowDateTime()
        {
            DateTime now = DateTime.Now;
            return now;
        }
        public static bool IsTimeExpired(long timeInSeconds)
        {
            long now = GetNowDateTimeInSeconds();
            // Strict comparison, so a time equal to the current second is not yet expired.
            return timeInSeconds < now;
        }
        
        public static bool IsTimeStarted(long timeInSeconds)
        {
            String outLabel;
            bool tl = IsTimeLeft(timeInSeconds, out outLabel);
            // At the exact current second no time is left, so this returns true while
            // IsTimeExpired still returns false.
            return (!tl);
        }

        public static bool IsTimeLeft(long timeInSeconds, out String outLabel)
        {
            // The label is always returned empty.
            outLabel = "";
            long now = GetNowDateTimeInSeconds();
            long result = timeInSeconds - now;

            return (result > 0);
        }

        public static long GetDateTimeInSecondsByDaysFromNow(double days)
        {
            DateTime dt = GetNowDateTime();
            // AddDays rounds fractional days to the nearest millisecond before ToSeconds truncates
            // the result to whole seconds.
            DateTime v1 = dt.AddDays(days);
            return ToSeconds(v1);
        }

        public static long GetDateTimeInSecondsByMonthsFromReference(long referenceTimeInSeconds, int numberOfMonths, out String outTargetDateTime)
        {
            DateTime dt = SecondsToDateTime(referenceTimeInSeconds);
            int year = dt.Year;
            int month = dt.Month;
            int day = dt.Day;

            // Drops the time of day so the result falls on midnight.
            DateTime refTime = new DateTime(year, month, day);

            // AddMonths clamps to the last valid day, so the 31st plus one month becomes the
            // target month's last day.
            DateTime v = refTime.AddMonths(numberOfMonths);
                    
            // Formatted with the current culture's default pattern.
            outTargetDateTime = v.ToString();

            return ToSeconds(v);
        }

        public static long GetDateTimeInSecondsByDaysFromReference(long referenceTimeInSeconds, int numberOfDays, out String outTargetDateTime)
        {
            DateTime dt = SecondsToDateTime(referenceTimeInSeconds);
            int year = dt.Year;
            int month = dt.Month;
            int day = dt.Day;

            DateTime refTime = new DateTime(year, month, day);

            // A negative numberOfDays moves backwards from the midnight reference.
            DateTime check = refTime.AddDays(numberOfDays);
            
            outTargetDateTime = check.ToString();

            return ToSeconds(check);
        }
        #endregion Static Methods
    }
}
