/*
 * Sets up temporary currency and instrument databases in their own temp folder and checks two
 * things: how instrument rows saved through the binding list are found later by code and date, and
 * how prices per point and fees come from those rows. TempBases is an xUnit class fixture, so one
 * instance with its own GUID-named folder serves all tests of a class and is disposed after them.
 * Rows added by one test stay visible to the next. Rows go in through Add, which commits each row
 * into the list, and reach the database only when the repository's SaveAll runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data;
using Evredex.Currency;
using Evredex.Instruments;
using Evredex.Instruments.Entities;
using Evredex.Instruments.Linq;
using Xunit;

namespace Evredex.Tests
{
    /// <summary>
    /// Temporary currency and instruments bases, as the program opens them.
    /// </summary>
    public class TempBases : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "evredex-db-" + Guid.NewGuid().ToString("N"));
        internal readonly CurrencyDB CurrencyDB;
        /// <summary>
        /// Repositories, contexts and InstrumentsDB are each built from this string rather than
        /// sharing one open object.
        /// </summary>
        public readonly string InstrumentsConnection;

        public TempBases()
        {
            Directory.CreateDirectory(Folder);
            CurrencyDB = new CurrencyDB("Data Source=" + Path.Combine(Folder, "Currency.sdf"));
            CurrencyDB.CreateDatabase();
            // USD is tied to R01235 before rates are added under that code. Only the 14th and 16th
            // of October get rates, so the 15th has no rate of its own.
            CurrencyDB.AddCharCode_VCode("USD", "R01235");
            CurrencyDB.AddListCurrencyCurs(new List<Evredex.Currency.Currency> {
                new Evredex.Currency.Currency { CursDate = new DateTime(2009, 10, 14), Vcode = "R01235", Vcurs = 29.5m, Vnom = 1 },
                new Evredex.Currency.Currency { CursDate = new DateTime(2009, 10, 16), Vcode = "R01235", Vcurs = 30m, Vnom = 1 } });
            InstrumentsConnection = "Data Source=" + Path.Combine(Folder, "Instruments.sdf");
            // The context is only needed to create the schema, so it is disposed at once.
            using (InstrumentsContext context = new InstrumentsContext(InstrumentsConnection))
                context.CreateDatabase();
        }

        /// <summary>
        /// Uses the same value for long and short code and commits the new row with EndNew at its
        /// own index, leaving the write to the caller's SaveAll.
        /// </summary>
        internal FavInstr Add(RepositoryBindingList<FavInstr> list, string code, DateTime dateFrom, string currency,
                              decimal step, decimal cost, decimal? birga, decimal? birgaS, decimal? broker, decimal? brokerS)
        {
            FavInstr row = list.AddNew();
            row.LongCode = code;
            row.ShortCode = code;
            row.DateFrom = dateFrom;
            row.CurrencyStepOfPrice = currency;
            row.StepOfPrice = step;
            row.CostStepOfPrice = cost;
            row.ComisBirga = birga;
            row.ComisBirgaS = birgaS;
            row.ComisBroker = broker;
            row.ComisBrokerS = brokerS;
            list.EndNew(list.IndexOf(row));
            return row;
        }

        public void Dispose()
        {
            // The currency base is released before its folder, with the database file in it, is
            // deleted.
            CurrencyDB.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    public class InstrumentsTests : IClassFixture<TempBases>
    {
        private readonly TempBases _bases;

        public InstrumentsTests(TempBases bases)
        {
            _bases = bases;
        }

        [Fact]
        public void RowsSavedThroughTheBindingListAreInForceAfterTheirDate()
        {
            // Only this first repository writes. The later ones are new instances, so their
            // assertions read what SaveAll stored rather than what this list holds in memory.
            using (FavoriteInstrumentRepository repository = new FavoriteInstrumentRepository(_bases.InstrumentsConnection))
            {
                RepositoryBindingList<FavInstr> list = new RepositoryBindingList<FavInstr>(repository);
                _bases.Add(list, "GAZR", new DateTime(2009, 10, 1), "RUB", 1, 1, 2, 1, null, null);
                _bases.Add(list, "GAZR", new DateTime(2009, 10, 10), "RUB", 1, 1, 4, 3, null, null);
                _bases.Add(list, "LKOH", new DateTime(2009, 10, 1), "RUB", 1, 1, 2, 1, null, null);
                repository.SaveAll();
            }
            using (FavoriteInstrumentRepository repository = new FavoriteInstrumentRepository(_bases.InstrumentsConnection))
            {
                // A date equal to a row's DateFrom finds nothing. On 1 Oct no GAZR row is
                // returned, on 5 Oct the row from 1 Oct (fee 2), and on 15 Oct the later row from
                // 10 Oct (fee 4). Query returns both rows.
                Assert.Null(repository.QueryFirst("GAZR", new DateTime(2009, 10, 1)));
                Assert.Equal(2m, repository.QueryFirst("GAZR", new DateTime(2009, 10, 5)).ComisBirga);
                Assert.Equal(4m, repository.QueryFirst("GAZR", new DateTime(2009, 10, 15)).ComisBirga);
                Assert.Equal(2, repository.Query("GAZR").Count());

                // A list built over an existing repository is expected to show the saved rows, so
                // removing LKOH and editing GAZR through it are stored by SaveAll.
                RepositoryBindingList<FavInstr> list = new RepositoryBindingList<FavInstr>(repository);
                list.Remove(list.Single(m => m.LongCode == "LKOH"));
                list.First(m => m.LongCode == "GAZR").Decimals = 2;
                repository.SaveAll();
            }
            using (FavoriteInstrumentRepository repository = new FavoriteInstrumentRepository(_bases.InstrumentsConnection))
            {
                Assert.Empty(repository.Query("LKOH"));
                Assert.Contains(2m, repository.Query("GAZR").Select(m => m.Decimals));
            }
        }

        [Fact]
        public void ServiceGivesPointPriceInRublesAndFees()
        {
            using (FavoriteInstrumentRepository repository = new FavoriteInstrumentRepository(_bases.InstrumentsConnection))
            {
                RepositoryBindingList<FavInstr> list = new RepositoryBindingList<FavInstr>(repository);
                _bases.Add(list, "RI*", new DateTime(2009, 1, 1), "USD", 10, 2, 1, 0.5m, null, 0.3m);
                _bases.Add(list, "SBER", new DateTime(2009, 1, 1), "", 0.01m, 0.01m, 0.1m, 0.05m, 0.2m, 0.1m);
                repository.SaveAll();
            }
            // InstrumentsDB joins the instrument rows with the fixture's currency base, which
            // supplies the dollar rates.
            InstrumentsDB instruments = new InstrumentsDB(_bases.InstrumentsConnection, _bases.CurrencyDB);

            // RIZ9 is expected to match the RI* row. On the 15th, which has no rate, the 14th's
            // rate is used: 2 / 10 × 29.5 = 5.9. On the 16th, 2 / 10 × 30 = 6.0. SBER with an
            // empty currency gives 0.01 / 0.01 = 1, and VTBR, which has no row, also gives 1.
            Assert.Equal(5.9, instruments.FavInstr_GetPricePunktForSymbol_RUB("RIZ9", new DateTime(2009, 10, 15, 11, 0, 0)), 6);
            Assert.Equal(6.0, instruments.FavInstr_GetPricePunktForSymbol_RUB("RIZ9", new DateTime(2009, 10, 16, 11, 0, 0)), 6);
            Assert.Equal(1.0, instruments.FavInstr_GetPricePunktForSymbol_RUB("SBER", new DateTime(2009, 10, 15)), 6);
            Assert.Equal(1.0, instruments.FavInstr_GetPricePunktForSymbol_RUB("VTBR", new DateTime(2009, 10, 15)), 6);

            DateTime entry = new DateTime(2009, 10, 15, 11, 0, 0);
            // Each expected fee is twice the per-leg rate. Within one day the S column is used
            // (RIZ9 exchange 2 × 0.5, broker 2 × 0.3). Across days the plain column is used
            // (exchange 2 × 1, SBER broker 2 × 0.2). A null column or an instrument with no row
            // gives 0.
            Assert.Equal(1.0, instruments.FavInstr_GetComisBirga("RIZ9", entry, entry.AddHours(5)), 6);
            Assert.Equal(2.0, instruments.FavInstr_GetComisBirga("RIZ9", entry, entry.AddDays(1)), 6);
            Assert.Equal(0.6, instruments.FavInstr_GetComisBroker("RIZ9", entry, entry.AddHours(5)), 6);
            Assert.Equal(0.0, instruments.FavInstr_GetComisBroker("RIZ9", entry, entry.AddDays(1)), 6);
            Assert.Equal(0.4, instruments.FavInstr_GetComisBroker("SBER", entry, entry.AddDays(1)), 6);
            Assert.Equal(0.0, instruments.FavInstr_GetComisBirga("VTBR", entry, entry), 6);
        }
    }
}
