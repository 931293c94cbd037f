/*
 * Gives a position's holding time as exit minus entry; an exit earlier than the entry gives a
 * negative span.
 */
using System;

namespace Evredex.Analytics.Utils
{
    public static class TimeRetentionTrade
    {
        /// <summary>
        /// Время удержания позиции
        /// </summary>
        public static TimeSpan CalculateRetentionTime(DateTime entryDateTime, DateTime exitDateTime)
        {
            return exitDateTime - entryDateTime;
        }
    }
}
