/*
 * Turns daily summary results and closed trades into chart series: running totals by calendar
 * period, running totals per closed trade, a histogram of daily results, and sums by weekday,
 * month or year. Each method takes a list and an integer selector and builds a fresh dictionary or
 * hashtable. No method keeps state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evredex.Analytics.Trades;
using Evredex.Utils;

namespace Evredex.Analytics.AnalizeTrades
{
    /// <summary>
    /// Точка графика прибыли по сделкам
    /// </summary>
    public class ProfitTradeItemData
    {
        private double _profit;
        private DateTime _timeOfCloseTrade;

        public double Profit
        {
            get { return _profit; }
            set { _profit = value; }
        }

        public DateTime TimeOfCloseTrade
        {
            get { return _timeOfCloseTrade; }
            set { _timeOfCloseTrade = value; }
        }
    }

    /// <summary>
    /// Данные графиков
    /// </summary>
    public static class CalculateCharts
    {
        /// <summary>
        /// Накопленный результат по периодам (filter: 0 - день, 1 - неделя, 2 - месяц, 3 - год): начало периода -> результат
        /// </summary>
        public static Dictionary<DateTime, double> ProfitGroupedTrades(int filter, MyList<SummaryTradeItemData> listSummary)
        {
            Dictionary<DateTime, double> result = new Dictionary<DateTime, double>();
            double profit = 0;
            // Days are visited in date order, so the running total grows over time. Each period
            // key is overwritten by later days in that period, so it ends up holding the total as
            // of the period's last day.
            foreach (SummaryTradeItemData item in listSummary.OrderBy(p => p.Date))
            {
                DateTime date = item.Date.Date;
                switch (filter)
                {
                    case 1:
                        // Steps back to Monday. DayOfWeek counts Sunday as 0, so a Sunday goes
                        // back (0 + 6) % 7 = 6 days and a Wednesday goes back (3 + 6) % 7 = 2.
                        // Filter 0 or any unlisted value keeps the plain date.
                        date = date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
                        break;
                    case 2:
                        date = new DateTime(date.Year, date.Month, 1);
                        break;
                    case 3:
                        date = new DateTime(date.Year, 1, 1);
                        break;
                }
                profit += item.ResultCurrency;
                result[date] = profit;
            }
            return result;
        }

        /// <summary>
        /// Накопленный результат по закрытым сделкам в порядке закрытия: номер -> результат и время закрытия
        /// </summary>
        public static Dictionary<int, ProfitTradeItemData> ProfitTrades(int filter, MyList<TradesClosedItemData> listClosed)
        {
            Dictionary<int, ProfitTradeItemData> result = new Dictionary<int, ProfitTradeItemData>();
            double profit = 0;
            // Keys are the count before each Add, so they run 0, 1, 2 in exit order, and the
            // filter argument is not used. Example: net profits of 100 and then -30 give the
            // points 100 and 70.
            foreach (TradesClosedItemData item in listClosed.OrderBy(p => p.ExitDateTime))
            {
                profit += item.NettoProfitRub;
                result.Add(result.Count, new ProfitTradeItemData { Profit = profit, TimeOfCloseTrade = item.ExitDateTime });
            }
            return result;
        }

        /// <summary>
        /// Плотность распределения дневных результатов (0 - в деньгах, 1 - в процентах к капиталу):
        /// начало интервала шириной valueOfInterval -> число результатов в нем
        /// </summary>
        public static Dictionary<double, double> DistributionDensity(int intervalIndex, MyList<SummaryTradeItemData> listSummary, double valueOfInterval)
        {
            Dictionary<double, double> result = new Dictionary<double, double>();
            // Each value falls into the bucket that starts at the multiple of valueOfInterval at
            // or below it. With a width of 50, -20 goes to -50 and 120 goes to 100. Floor, unlike
            // truncation, keeps negative values in the lower bucket. Ranges with no values get no
            // key.
            var buckets = listSummary
                .Select(p => intervalIndex == 0 ? p.ResultCurrency : p.ResultPersentFromCapital)
                .GroupBy(p => Math.Floor(p / valueOfInterval) * valueOfInterval)
                .OrderBy(p => p.Key);
            foreach (var bucket in buckets)
            {
                result.Add(bucket.Key, bucket.Count());
            }
            return result;
        }

        /// <summary>
        /// Сумма дневных результатов по дню недели (0), месяцу (1) или году (2)
        /// </summary>
        public static Hashtable ProfitPerInterval(int intervalIndex, MyList<SummaryTradeItemData> listSummary)
        {
            Hashtable result = new Hashtable();
            foreach (SummaryTradeItemData item in listSummary)
            {
                // Keys are boxed DayOfWeek values for selector 0 and ints otherwise, so callers
                // must look them up with the same type. Selector 2 and any other value group by
                // year, and a key seen for the first time starts from 0.
                object key;
                switch (intervalIndex)
                {
                    case 0:
                        key = item.Date.DayOfWeek;
                        break;
                    case 1:
                        key = item.Date.Month;
                        break;
                    default:
                        key = item.Date.Year;
                        break;
                }
                result[key] = (result.ContainsKey(key) ? (double)result[key] : 0) + item.ResultCurrency;
            }
            return result;
        }
    }
}
