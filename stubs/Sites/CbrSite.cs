// Stand-in for www.cbr.ru's XML_dynamic.asp (the Central Bank of Russia's rates of a currency over a range of days),
// answering from Data/cbr-rates.txt.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Evredex.Stubs.Sites
{
    public class CbrSite
    {
        private readonly string _RatesFile;

        public CbrSite(string dataFolder)
        {
            _RatesFile = Path.Combine(dataFolder, "cbr-rates.txt");
        }

        public SiteResponse Answer(SiteRequest request)
        {
            if (!request.Url.AbsolutePath.Equals("/scripts/XML_dynamic.asp", StringComparison.OrdinalIgnoreCase))
            {
                SiteResponse notFound = SiteResponse.Text("text/plain", "Not found", Encoding.ASCII);
                notFound.Status = 404;
                return notFound;
            }
            DateTime from = DateTime.ParseExact(request.Query["date_req1"], "dd/MM/yyyy", CultureInfo.InvariantCulture);
            DateTime to = DateTime.ParseExact(request.Query["date_req2"], "dd/MM/yyyy", CultureInfo.InvariantCulture);
            string code = request.Query["VAL_NM_RQ"];

            StringBuilder xml = new StringBuilder();
            xml.Append("<?xml version=\"1.0\" encoding=\"windows-1251\"?>");
            xml.AppendFormat("<ValCurs ID=\"{0}\" DateRange1=\"{1:dd.MM.yyyy}\" DateRange2=\"{2:dd.MM.yyyy}\" name=\"Foreign Currency Market Dynamic\">", code, from, to);
            // A line of the file: code;dd.MM.yyyy;nominal;value
            foreach (string line in File.ReadAllLines(_RatesFile))
            {
                string[] fields = line.Split(';');
                if (fields.Length != 4 || fields[0] != code) continue;
                DateTime date = DateTime.ParseExact(fields[1], "dd.MM.yyyy", CultureInfo.InvariantCulture);
                if (date < from || date > to) continue;
                xml.AppendFormat("<Record Date=\"{0}\" Id=\"{1}\"><Nominal>{2}</Nominal><Value>{3}</Value></Record>", fields[1], code, fields[2], fields[3]);
            }
            xml.Append("</ValCurs>");
            return SiteResponse.Text("text/xml; charset=windows-1251", xml.ToString(), Encoding.GetEncoding(1251));
        }
    }
}
