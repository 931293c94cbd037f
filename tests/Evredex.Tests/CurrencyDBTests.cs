/*
 * Tests CurrencyDB on fresh database files in a temporary folder, made for each test instance and
 * deleted on Dispose. One test stores rates directly and reads them back; the other fills the
 * rates through the sites served by SitesProxy. SitesProxy copies the Data folder beside the test
 * binaries and serves the copy from a local SiteServer. It routes web requests there until
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Evredex.Currency;
using Rate = Evredex.Currency.Currency;
using Evredex.Stubs.Sites;
using Xunit;

namespace Evredex.Tests
{
    public class CurrencyDBTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "evredex-cur-" + Guid.NewGuid().ToString("N"));
        private readonly CurrencyDB _db;

        public CurrencyDBTests()
        {
            Directory.CreateDirectory(_folder);
            _db = new CurrencyDB("Data Source=" + Path.Combine(_folder, "Currency.sdf"));
            _db.CreateDatabase();
            // Mapping USD to R01235 lets rates stored under that Vcode be read by the code USD.
            _db.AddCharCode_VCode("USD", "R01235");
        }

        public void Dispose()
        {
            _db.Dispose();
            Directory.Delete(_folder, true);
        }

        private static Rate RateOf(int day, decimal value, decimal nominal)
        {
            return new Rate { CursDate = new DateTime(2009, 10, day), Vcode = "R01235", Vcurs = value, Vnom = nominal };
        }

        [Fact]
        public void StoredRatesAreReadByDateAndCurrency()
        {
            _db.AddListCurrencyCurs(new List<Rate> { RateOf(14, 29.5m, 1), RateOf(16, 2900m, 100) });
            // The 14th comes again with 99. The count of 3 and the 29.5 read for the 15th show
            // that the repeat is dropped and the first value kept.
            _db.AddListCurrencyCurs(new List<Rate> { RateOf(14, 99m, 1), RateOf(12, 30m, 1) });

            Assert.Equal(3, _db.Count());
            // The 15th has no rate, so the one of the 14th, the latest earlier day, is returned;
            // the time of day plays no part.
            Assert.Equal(29.5m, _db.GetCurrencyCursFromDB("USD", new DateTime(2009, 10, 15, 18, 0, 0)));
            // 2900 per 100 units reads as 29 per unit, and a day before the first stored rate
            // gives 0.
            Assert.Equal(29m, _db.GetCurrencyCursFromDB("USD", new DateTime(2009, 10, 16)));
            Assert.Equal(0m, _db.GetCurrencyCursFromDB("USD", new DateTime(2009, 10, 11)));
            Assert.True(_db.ExistsDateShortCode(new DateTime(2009, 10, 14, 12, 30, 0), "USD"));
            Assert.False(_db.ExistsDateShortCode(new DateTime(2009, 10, 15), "USD"));
            Assert.Equal(new DateTime(2009, 10, 12), _db.GetFirstDate("USD"));
            Assert.Equal(new DateTime(2009, 10, 16), _db.GetLastDate("USD"));
            Assert.Equal(DateTime.MinValue, _db.GetLastDate("EUR"));

            Assert.True(_db.Clear());
            Assert.Equal(0, _db.Count());
        }

        [Fact]
        public void UpdateFromTheCentralBankStoresTheServedRatesOnce()
        {
            using (new SitesProxy())
            {
                ICurrencyDB currencyDB = new CurrencyDB("Data Source=" + Path.Combine(_folder, "Fresh.sdf"));
                ((CurrencyDB)currencyDB).CreateDatabase();

                Assert.Equal(new DateTime(2010, 9, 30), currencyDB.UpdateCurrencyUSD_CBRF(new DateTime(2009, 10, 10), "USD"));
                Assert.Equal(new DateTime(2009, 10, 12), currencyDB.GetFirstDate("USD"));
                Assert.Equal(29.5152m, Math.Round(currencyDB.GetCurrencyCursFromDB("USD", new DateTime(2009, 10, 17)), 4));
                // Repeating the same update returns DateTime.MinValue instead of the last date the
                // first call gave.
                Assert.Equal(DateTime.MinValue, currencyDB.UpdateCurrencyUSD_CBRF(new DateTime(2009, 10, 10), "USD"));
            }
        }
    }

    /// <summary>
    /// The site stand-in on a port of 127.0.0.1 (a free one when none is given), on a copy of its data, set as the proxy of every
    /// web request while it lives.
    /// </summary>
    public class SitesProxy : IDisposable
    {
        private readonly SiteServer _sites;
        private readonly IWebProxy _proxy = WebRequest.DefaultWebProxy;
        public readonly string Data = Path.Combine(Path.GetTempPath(), "evredex-sites-" + Guid.NewGuid().ToString("N"));

        public SitesProxy(int port = 0)
        {
            Directory.CreateDirectory(Data);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data")))
                File.Copy(file, Path.Combine(Data, Path.GetFileName(file)));
            _sites = new SiteServer(Data, port);
            _sites.Start();
            // Web requests that use the default proxy, such as WebClient, now reach the local
            // server whatever host they name. The old proxy is kept in _proxy for Dispose.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", _sites.Port);
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = _proxy;
            _sites.Dispose();
            Directory.Delete(Data, true);
        }
    }
}
