// Stand-in for www.investor.rts.ru, the RTS "investor" contest site (2009, 2010), long gone: the page of a
// contestant's deals of one day, answered from Data/rts-deals.txt.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Evredex.Stubs.Sites
{
    public class RtsSite
    {
        private readonly string _DealsFile;

        public RtsSite(string dataFolder)
        {
            _DealsFile = Path.Combine(dataFolder, "rts-deals.txt");
        }

        // /ru/statistics/<year>/?act=deals&nick=<nick><yyyyMMdd>
        public SiteResponse Answer(SiteRequest request)
        {
            Match path = Regex.Match(request.Url.AbsolutePath, @"^/ru/statistics/(\d{4})/?$");
            string nickDate = request.Query["nick"] ?? "";
            if (!path.Success || request.Query["act"] != "deals" || nickDate.Length < 8)
            {
                SiteResponse notFound = SiteResponse.Text("text/plain", "Not found", Encoding.ASCII);
                notFound.Status = 404;
                return notFound;
            }
            string year = path.Groups[1].Value;
            string nick = nickDate.Substring(0, nickDate.Length - 8);
            DateTime day = DateTime.ParseExact(nickDate.Substring(nickDate.Length - 8), "yyyyMMdd", CultureInfo.InvariantCulture);

            // A line of the file: year;nick;yyyy-MM-dd HH:mm:ss;symbol;Buy|Sell;amount;price
            var deals = File.ReadAllLines(_DealsFile).Select(l => l.Split(';'))
                .Where(f => f.Length == 7 && f[0] == year && f[1] == nick)
                .Select(f => new { Time = DateTime.ParseExact(f[2], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), Fields = f })
                .ToList();

            StringBuilder html = new StringBuilder();
            html.Append("<html><head><meta charset=\"utf-8\"><title>Конкурс РТС " + year + "</title></head><body>\n");
            html.AppendFormat("<h1>{0}</h1>\n<p class=\"date\">{1:dd.MM.yyyy}</p>\n<ul class=\"dates\">\n", nick, day);
            foreach (DateTime date in deals.Select(d => d.Time.Date).Distinct().OrderBy(d => d))
                html.AppendFormat("<li>{0:dd.MM.yyyy}</li>\n", date);
            html.Append("</ul>\n<table class=\"deals\">\n<tr><th>Время</th><th>Инструмент</th><th>Направление</th><th>Количество</th><th>Цена</th></tr>\n");
            foreach (var deal in deals.Where(d => d.Time.Date == day).OrderBy(d => d.Time))
                html.AppendFormat("<tr><td>{0:HH:mm:ss}</td><td>{1}</td><td>{2}</td><td>{3}</td><td>{4}</td></tr>\n", deal.Time,
                    deal.Fields[3], deal.Fields[4] == "Buy" ? "Покупка" : "Продажа", deal.Fields[5], deal.Fields[6]);
            html.Append("</table>\n</body></html>\n");
            return SiteResponse.Text("text/html; charset=utf-8", html.ToString(), Encoding.UTF8);
        }
    }
}
