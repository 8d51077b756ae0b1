/*
 * Converts between DateTime values and counts of seconds since the Unix epoch, in both directions
 * and to a formatted time-of-day string.
 */
using System;

namespace ZalroTor.Utils
{
    public static class TimeUtils
    {
        /// <summary>
        /// The cast truncates fractional seconds toward zero. A non-UTC input is subtracted as if
        /// it were UTC, because DateTime subtraction ignores Kind.
        /// </summary>
        public static long DateTimeToUnixTimestamp(DateTime utcDateTime)
        {
            var unixTimestamp = (long) (utcDateTime - new DateTime(1970, 1, 1, 00, 00, 00, 00, DateTimeKind.Utc))
                                    .TotalSeconds;
            return unixTimestamp;
        }

        public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
        {
            // Returns local time. Example: 3600 gives one hour after the epoch in UTC, shifted by
            // the local offset.
            var result =
                (new DateTime(1970, 1, 1, 00, 00, 00, 00, DateTimeKind.Utc)).AddSeconds(unixTimeStamp).ToLocalTime();
            return result;
        }

        public static string UnixTimeStampToDateTimeString(long time)
        {
            // No Kind is given, so the time is never converted to local and the clock reads UTC.
            // Only the time of day is kept, in the Spanish long time pattern; for example, 3661
            // gives "1:01:01".
            var dt = new DateTime(1970, 1, 1, 00, 00, 00, 00);

            // 2. Set the time you want to convert to.
            dt = dt.AddSeconds(time);

            // 3. Present the data in the proper format.
            var result = dt.ToString("T", System.Globalization.CultureInfo.CreateSpecificCulture("es-ES"));
            return result;
        }
    }
}
