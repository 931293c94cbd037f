using System;
using System.Linq;
using Data;
using Evredex.Currency;
using Evredex.Instruments.Entities;

namespace Evredex.Instruments
{
    /// <summary>
    /// Параметры инструментов для расчета сделок: стоимость пункта в рублях и сборы биржи и брокера.
    /// Только чтение: каждый запрос читает базу заново, так что сохраненные в редакторе изменения видны сразу.
    /// </summary>
    internal class InstrumentsDB : FavoriteInstrumentRepository
    {
        private ICurrencyDB _currencyDB;

        public InstrumentsDB(string connectionString, ICurrencyDB currencyDB)
            : base(connectionString)
        {
            context.ObjectTrackingEnabled = false;
            CurrencyDB = currencyDB;
        }

        #region Properties

        public ICurrencyDB CurrencyDB
        {
            get { return _currencyDB; }
            set { _currencyDB = value; }
        }

        public string ConnectionString
        {
            get { return context.Connection.ConnectionString; }
        }

        #endregion

        /// <summary>
        /// Строка параметров, действующая на дату: своя строка инструмента, иначе строка с '*' (RI* для RIZ9)
        /// </summary>
        private FavInstr GetFavInstrForSymbol(string symbol, DateTime dateTime)
        {
            FavInstr favInstr = QueryFirst(symbol, dateTime);
            if (favInstr != null)
            {
                return favInstr;
            }
            return QueryFuzzy()
                .Where(m => m.DateFrom < dateTime && (StartsSymbol(m.LongCode, symbol) || StartsSymbol(m.ShortCode, symbol)))
                .OrderByDescending(m => m.DateFrom)
                .FirstOrDefault();
        }

        private static bool StartsSymbol(string code, string symbol)
        {
            int star = code.IndexOf('*');
            return star >= 0 && symbol.StartsWith(code.Substring(0, star));
        }

        /// <summary>
        /// Стоимость одного пункта цены в рублях; 1, если параметров нет (цена уже в рублях)
        /// </summary>
        public double FavInstr_GetPricePunktForSymbol_RUB(string symbol, DateTime dateTime)
        {
            FavInstr favInstr = GetFavInstrForSymbol(symbol, dateTime);
            if (favInstr == null || favInstr.StepOfPrice.GetValueOrDefault() == 0)
            {
                return 1;
            }
            decimal pricePunkt = favInstr.CostStepOfPrice.GetValueOrDefault() / favInstr.StepOfPrice.Value;
            if (!string.IsNullOrEmpty(favInstr.CurrencyStepOfPrice) && favInstr.CurrencyStepOfPrice != "RUB")
            {
                pricePunkt *= CurrencyDB.GetCurrencyCursFromDB(favInstr.CurrencyStepOfPrice, dateTime);
            }
            return (double)pricePunkt;
        }

        /// <summary>
        /// Сбор биржи за один контракт (вход и выход); внутри дня - внутридневной сбор
        /// </summary>
        public double FavInstr_GetComisBirga(string symbol, DateTime entryDateTime, DateTime exitDateTime)
        {
            return GetComis(symbol, entryDateTime, exitDateTime, m => m.ComisBirga, m => m.ComisBirgaS);
        }

        /// <summary>
        /// Сбор брокера за один контракт (вход и выход); внутри дня - внутридневной сбор
        /// </summary>
        public double FavInstr_GetComisBroker(string symbol, DateTime entryDateTime, DateTime exitDateTime)
        {
            return GetComis(symbol, entryDateTime, exitDateTime, m => m.ComisBroker, m => m.ComisBrokerS);
        }

        private double GetComis(string symbol, DateTime entryDateTime, DateTime exitDateTime,
                                Func<FavInstr, decimal?> comis, Func<FavInstr, decimal?> comisIntraday)
        {
            Func<FavInstr, decimal?> side = (entryDateTime.Date == exitDateTime.Date) ? comisIntraday : comis;
            FavInstr entry = GetFavInstrForSymbol(symbol, entryDateTime);
            FavInstr exit = GetFavInstrForSymbol(symbol, exitDateTime);
            decimal result = (entry == null ? 0 : side(entry).GetValueOrDefault())
                           + (exit == null ? 0 : side(exit).GetValueOrDefault());
            return (double)result;
        }
    }
}
