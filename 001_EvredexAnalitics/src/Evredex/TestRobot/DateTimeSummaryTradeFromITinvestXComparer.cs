/*
 * Orders summary results by their Date for sorting; equal dates compare as 0.
 */
using System.Collections.Generic;
using Evredex.Analytics.Trades;

namespace Evredex.TestRobot
{
    /// <summary>
    /// Упорядочивает результаты по дате
    /// </summary>
    public class DateTimeSummaryTradeFromITinvestXComparer : IComparer<SummaryTradeItemData>
    {
        public int Compare(SummaryTradeItemData x, SummaryTradeItemData y)
        {
            return x.Date.CompareTo(y.Date);
        }
    }
}
