/*
 * Holds a five-minute gap between bonus videos and a Yesterday property giving the previous local
 * day at midnight.
 */
using System;

namespace LanguageGame.Data
{
    public static class Constants
    {
        /// <summary>
        /// the time between watching videos
        /// </summary>
        public static TimeSpan BonusVideoDelta = new TimeSpan(0, 0, 5, 0);

        public static DateTime Yesterday
        {
            get
            {
                DateTime day = DateTime.Today;
                day = day.AddDays(-1);
                return day.Date;
            }
        }
    }
}
