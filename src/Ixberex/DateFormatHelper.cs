/*
 * Turns a count of seconds into a clock string with two-digit hours, minutes and seconds.
 */
namespace Ixberex
{
    public static class DateFormatHelper
    {
        /// <summary>
        /// Seconds as hh:mm:ss; 3725 gives 01:02:05.
        /// </summary>
        public static string FormatTime(int seconds)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
        }
    }
}
