/*
 * Downloads one day's page of an RTS contest participant's trades and extracts data from the HTML
 * with regular expressions: the page day, the participant nick, the days that have trades, and one
 * trade per table row. LoadFromURL must run before the lists hold anything.
 * ConvertToAnalizeResultsOfTrade then puts the parsed deals into a new result object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Evredex.Analytics.AnalizeTrades;
using Evredex.Analytics.Trades;
using Evredex.Utils;

namespace Evredex.Analytics.Outside.RTSkonkurs
{
    /// <summary>
    /// Страница сделок участника конкурса РТС за день: день страницы, дни со сделками участника и сделки дня
    /// </summary>
    public class RTSDayReport
    {
        private DateTime _dateTo;
        private List<DateTime> _listDates = new List<DateTime>();
        private MyList<TradesSimpleItemData> _listDeals = new MyList<TradesSimpleItemData>();

        #region Properties

        /// <summary>
        /// День, который показывает страница
        /// </summary>
        public DateTime DateTo
        {
            get { return _dateTo; }
        }

        /// <summary>
        /// Дни, в которые у участника есть сделки
        /// </summary>
        public List<DateTime> ListDates
        {
            get { return _listDates; }
        }

        public MyList<TradesSimpleItemData> ListDeals
        {
            get { return _listDeals; }
        }

        #endregion

        public void LoadFromURL(string url)
        {
            string page;
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                // DownloadString errors are not caught here and propagate to the caller.
                page = client.DownloadString(url);
            }

            CultureInfo inv = CultureInfo.InvariantCulture;
            // The page day is parsed before either list is cleared. If the date paragraph is
            // missing or malformed, ParseExact throws and the lists from the previous load stay as
            // they were.
            _dateTo = DateTime.ParseExact(Regex.Match(page, "<p class=\"date\">([^<]+)</p>").Groups[1].Value, "dd.MM.yyyy", inv);
            string nick = Regex.Match(page, "<h1>([^<]*)</h1>").Groups[1].Value;

            _listDates.Clear();
            // Every non-empty <li> element is taken as a dd.MM.yyyy date, so any other <li> text
            // throws FormatException.
            foreach (Match date in Regex.Matches(page, "<li>([^<]+)</li>"))
            {
                _listDates.Add(DateTime.ParseExact(date.Groups[1].Value, "dd.MM.yyyy", inv));
            }

            _listDeals.Clear();
            // A row must have exactly five plain cells with no attributes: time, symbol,
            // direction, quantity and price. Other rows are skipped. The time is added to the page
            // day, e.g. "10:15:30" on 01.03.2010 gives 01.03.2010 10:15:30. Direction "Покупка"
            // gives Buy, and any other text gives Sell. The price uses invariant culture, so it
            // needs '.' as the decimal separator.
            foreach (Match deal in Regex.Matches(page, "<tr><td>([^<]+)</td><td>([^<]+)</td><td>([^<]+)</td><td>([^<]+)</td><td>([^<]+)</td></tr>"))
            {
                _listDeals.Add(new TradesSimpleItemData(deal.Groups[2].Value,
                    _dateTo.Add(TimeSpan.Parse(deal.Groups[1].Value, inv)),
                    deal.Groups[3].Value == "Покупка" ? TypeTrade.Buy : TypeTrade.Sell,
                    int.Parse(deal.Groups[4].Value, inv), double.Parse(deal.Groups[5].Value, inv), 0, 0, "РТС " + nick));
            }
        }

        public AnalizeResultsOfTrade ConvertToAnalizeResultsOfTrade()
        {
            AnalizeResultsOfTrade results = new AnalizeResultsOfTrade();
            // Only the deal list is copied in; the page day and the trade days are not passed to
            // the result.
            results.Trades.All.List.AddRange(_listDeals);
            return results;
        }
    }
}
