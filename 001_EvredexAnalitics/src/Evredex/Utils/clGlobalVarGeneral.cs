using Evredex.Currency;
using Evredex.Instruments;
using Evredex.Log;

namespace Evredex.Utils
{
    /// <summary>
    /// Общие части программы, создаются при запуске
    /// </summary>
    internal static class clGlobalVarGeneral
    {
        private static LogClass _logger;
        private static ICurrencyDB _currencyDB;
        private static InstrumentsDB _instrumentsDB;

        public static LogClass Logger
        {
            get { return _logger; }
            set { _logger = value; }
        }

        public static ICurrencyDB CurrencyDB
        {
            get { return _currencyDB; }
            set { _currencyDB = value; }
        }

        public static InstrumentsDB InstrumentsDB
        {
            get { return _instrumentsDB; }
            set { _instrumentsDB = value; }
        }
    }
}
