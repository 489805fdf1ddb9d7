/*
 * Formats a millisecond count as clock text.
 */
using System;

namespace IceEngine.Utils
{
    public static class TimeUtil
    {
        // "MM:SS.ff" (or "HH:MM:SS.ff" with showHours), with fractionDigits digits of the second's fraction (0: no fraction).
        public static string FormatMilliSecondsToString(int ms, int fractionDigits, bool showHours)
        {
            if (ms < 0) ms = 0;
            int seconds = ms / 1000, minutes = seconds / 60;
            string text = showHours
                ? string.Format("{0:00}:{1:00}:{2:00}", minutes / 60, minutes % 60, seconds % 60)
                : string.Format("{0:00}:{1:00}", minutes, seconds % 60);
            if (fractionDigits <= 0) return text;
            string fraction = (ms % 1000).ToString("000");
            // The fraction is cut, not rounded: 3725430 ms with 2 digits gives "62:05.43", or
            // "01:02:05.43" with hours; more than 3 digits pads with zeros.
            return text + "." + (fractionDigits <= 3 ? fraction.Substring(0, fractionDigits) : fraction.PadRight(fractionDigits, '0'));
        }
    }
}
