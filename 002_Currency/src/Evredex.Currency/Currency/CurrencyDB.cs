/*
 * A LINQ to SQL data context for a table of dated currency rates and a table that maps character
 * codes to the internal codes the rates are stored under. Most lookups that take a character code
 * first resolve it through CharCode2VCode, then filter rates by the resolved code.
 * UpdateCurrencyUSD_CBRF downloads missing rates from the Bank of Russia XML service, parses them,
 * and passes them to AddListCurrencyCurs, which inserts only new rows and submits once. Callers
 * read rates back with GetCurrencyCursFromDB, which returns a per-unit rate.
 */
namespace Evredex.Currency
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Xml;

    [Obfuscation(Exclude=true, ApplyToMembers=true)]
    internal class CurrencyDB : DataContext, ICurrencyDB
    {
        // Some fields
        private static MappingSource mappingSource;

        // Methods
        public CurrencyDB(string connection) : base(connection, mappingSource)
        {
        }
        public CurrencyDB(IDbConnection connection) : base(connection, mappingSource)
        {
        }
        /// <summary>
        /// These overloads let the caller supply its own mapping source instead of the shared one.
        /// </summary>
        public CurrencyDB(string connection, MappingSource mappingSource) : base(connection, mappingSource)
        {
        }
        public CurrencyDB(IDbConnection connection, MappingSource mappingSource) : base(connection, mappingSource)
        {
        }

        static CurrencyDB()
        {
            mappingSource = new AttributeMappingSource();
        }

        public Table<Currency> Currency
        {
            get
            {
                return this.GetTable<Currency>();
            }
        }
        public Table<TypesCurrency> TypesCurrency
        {
            get
            {
                return this.GetTable<TypesCurrency>();
            }
        }

        /// <summary>
        /// FirstOrDefault on DateTime yields DateTime.MinValue when the table is empty, and callers
        /// treat that value as "no data".
        /// </summary>
        public DateTime GetLastDate()
        {
            IQueryable<DateTime> query = 
                from curs in this.Currency
                orderby curs.CursDate descending
                select curs.CursDate;
            return query.FirstOrDefault<DateTime>();
        }

        /// <summary>
        /// If the character code is unknown, vcode is null and the query is run with a null code.
        /// </summary>
        public DateTime GetLastDate(string curType)
        {
            string vcode = this.CharCode2VCode(curType);
            IQueryable<DateTime> query = 
                from r in this.Currency
                where r.Vcode == vcode
                orderby r.CursDate descending
                select r.CursDate;
            return query.FirstOrDefault<DateTime>();
        }

        public DateTime GetFirstDate()
        {
            // Ascending order makes the first row the oldest stored rate date.
            IQueryable<DateTime> query = 
                from curs in this.Currency
                orderby curs.CursDate
                select curs.CursDate;
            return query.FirstOrDefault<DateTime>();
        }

        public DateTime GetFirstDate(string curType)
        {
            string vcode = this.CharCode2VCode(curType);
            IQueryable<DateTime> query = 
                from r in this.Currency
                where r.Vcode == vcode
                orderby r.CursDate
                select r.CursDate;
            return query.FirstOrDefault<DateTime>();
        }

        public int Count()
        {
            return this.Currency.Count<Currency>();
        }

        /// <summary>
        /// Deletes every rate row in one submit, then re-counts, so the result is true only if the
        /// table is actually empty afterwards; the code table is untouched.
        /// </summary>
        public bool Clear()
        {
            this.Currency.DeleteAllOnSubmit<Currency>(this.Currency);
            base.SubmitChanges();
            return (this.Currency.Count<Currency>() == 0);
        }

        /// <summary>
        /// Only the date parts are compared, so a stored time of day does not prevent a match.
        /// </summary>
        public bool ExistsDateVcode(DateTime dateTime, string vcode)
        {
            return this.Currency.Any<Currency>(r => ((r.CursDate.Date == dateTime.Date) && (r.Vcode == vcode)));
        }

        public bool ExistsDateShortCode(DateTime dateTime, string curType)
        {
            string vcode = this.CharCode2VCode(curType);
            return this.ExistsDateVcode(dateTime, vcode);
        }

        /// <summary>
        /// Takes the latest stored rate on or before the given date, so a date with no record (for
        /// example a weekend) falls back to the previous one.
        /// </summary>
        public decimal GetCurrencyCursFromDB(string curType, DateTime date)
        {
            string vcode = this.CharCode2VCode(curType);
            Currency currency = (from r in this.Currency
                where (r.CursDate <= date) && (r.Vcode == vcode)
                orderby r.CursDate descending
                select r).FirstOrDefault<Currency>();
            if (currency != null)
            {
                if (currency.Vnom == 0M)
                {
                    return 0M;
                }
                // Rates are stored per nominal, so Vcurs 45.5 with Vnom 10 gives 4.55 per unit; a
                // missing row or a zero nominal gives 0 rather than throwing.
                return (currency.Vcurs / currency.Vnom).Value;
            }
            return 0M;
        }

        /// <summary>
        /// Загружает с сайта ЦБ РФ курсы валюты за дни после последнего сохраненного курса (с dateFrom, если курсов нет)
        /// по сегодняшний день и сохраняет их. Возвращает дату последнего сохраненного курса или DateTime.MinValue,
        /// если новых курсов нет.
        /// </summary>
        public DateTime UpdateCurrencyUSD_CBRF(DateTime dateFrom, string charCode)
        {
            string vcode = this.CharCode2VCode(charCode);
            if (vcode == null)
            {
                // An unknown character code is registered under this fixed internal code and saved
                // immediately, so the later GetLastDate lookups can resolve it.
                vcode = "R01235";
                this.AddCharCode_VCode(charCode, vcode);
            }

            DateTime lastDate = this.GetLastDate(charCode);
            // With no stored rates the download starts at dateFrom; otherwise it starts the day
            // after the last stored rate, so if that is the 10th the request starts on the 11th.
            DateTime dateBegin = (lastDate == DateTime.MinValue) ? dateFrom.Date : lastDate.Date.AddDays(1);
            // Nothing is requested when stored rates already reach today.
            if (dateBegin > DateTime.Today)
            {
                return DateTime.MinValue;
            }

            // Under the invariant culture the "/" in the date format is written as a literal
            // slash.
            string url = string.Format(CultureInfo.InvariantCulture,
                "http://www.cbr.ru/scripts/XML_dynamic.asp?date_req1={0:dd/MM/yyyy}&date_req2={1:dd/MM/yyyy}&VAL_NM_RQ={2}",
                dateBegin, DateTime.Today, vcode);
            XmlDocument document = new XmlDocument();
            using (WebClient client = new WebClient())
            {
                using (System.IO.Stream stream = client.OpenRead(url))
                {
                    document.Load(stream);
                }
            }

            List<Currency> listCurrency = new List<Currency>();
            // Each Record element carries one date as an attribute and its rate and nominal as
            // child elements.
            foreach (XmlElement record in document.DocumentElement.SelectNodes("Record"))
            {
                // The service writes decimals with a comma, so "73,5000" becomes "73.5000" before
                // being parsed with the invariant culture; a malformed value throws and nothing is
                // saved.
                listCurrency.Add(new Currency {
                    CursDate = DateTime.ParseExact(record.GetAttribute("Date"), "dd.MM.yyyy", CultureInfo.InvariantCulture),
                    Vcode = vcode,
                    Vcurs = decimal.Parse(record["Value"].InnerText.Replace(',', '.'), CultureInfo.InvariantCulture),
                    Vnom = decimal.Parse(record["Nominal"].InnerText.Replace(',', '.'), CultureInfo.InvariantCulture)
                });
            }
            if (listCurrency.Count == 0)
            {
                return DateTime.MinValue;
            }
            this.AddListCurrencyCurs(listCurrency);
            // Re-reads the newest stored date rather than using the parsed list, so the result
            // reflects what is actually in the table.
            return this.GetLastDate(charCode);
        }

        public void AddListCurrencyCurs(List<Currency> listCurrencyCurs)
        {
            // All stored rates of all codes are loaded into memory once and used for the duplicate
            // check.
            List<Currency> listCurrency = this.GetListCurrency();
            foreach (Currency r in listCurrencyCurs)
            {
                // Here the full CursDate value must match exactly, unlike ExistsDateVcode, which
                // compares only dates.
                if (!listCurrency.Exists(delegate(Currency rr) {
                    return ((rr.CursDate == r.CursDate) && (rr.Vcode == r.Vcode));
                }))
                {
                    // A fresh entity is built from the values, so the caller's objects are not
                    // attached to this context; a null Vcurs or Vnom throws here.
                    Currency currency = new Currency {
                        CursDate = r.CursDate,
                        Vcode = r.Vcode,
                        Vcurs = r.Vcurs.Value,
                        Vnom = r.Vnom.Value
                    };
                    this.Currency.InsertOnSubmit(currency);
                }
            }
            // One submit writes all collected inserts together.
            base.SubmitChanges();
        }

        /// <summary>
        /// Adds the mapping and submits at once; no check is made for an existing symbol.
        /// </summary>
        public void AddCharCode_VCode(string charCode, string vCode)
        {
            TypesCurrency entity = new TypesCurrency {
                Symbol = charCode,
                Vcode = vCode
            };
            this.TypesCurrency.InsertOnSubmit(entity);
            base.SubmitChanges();
        }

        /// <summary>
        /// Like the other code-based lookups, this returns an empty list when the character code
        /// has no mapping.
        /// </summary>
        public List<Currency> GetListCurrency(string curType)
        {
            string vcode = this.CharCode2VCode(curType);
            IQueryable<Currency> query = 
                from r in this.Currency
                where r.Vcode == vcode
                select r;
            return query.ToList<Currency>();
        }

        public List<Currency> GetListCurrency()
        {
            IQueryable<Currency> query = 
                from r in this.Currency
                select r;
            return query.ToList<Currency>();
        }

        public List<string> GetListCharCode()
        {
            // Symbols are returned in alphabetical order.
            IQueryable<string> query = 
                from r in this.TypesCurrency
                orderby r.Symbol
                select r.Symbol;
            return query.ToList<string>();
        }

        /// <summary>
        /// Returns null when no mapping exists; the first match is used if a code occurs more than
        /// once.
        /// </summary>
        public string VCode2CharCode(string vcode)
        {
            IQueryable<string> query = 
                from r in this.TypesCurrency
                where r.Vcode == vcode
                select r.Symbol;
            return query.FirstOrDefault<string>();
        }

        /// <summary>
        /// Returns null for an unknown symbol, which UpdateCurrencyUSD_CBRF uses to decide whether
        /// to register a new mapping.
        /// </summary>
        public string CharCode2VCode(string charCode)
        {
            IQueryable<string> query = 
                from r in this.TypesCurrency
                where r.Symbol == charCode
                select r.Vcode;
            return query.FirstOrDefault<string>();
        }
    }
}
