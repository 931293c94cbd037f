/*
 * Keeps the objects the whole program shares in static fields behind plain get/set properties: the
 * logger, the currency and instrument databases, the historical data, the analytics settings form
 * and an MAE/MFE flag. Nothing here creates the first four; they stay null until something assigns
 * them, so they must be set before any reader uses them.
 */
using Evredex.Analytics.Forms;
using Evredex.Currency;
using Evredex.HistorycalData;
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
        private static clHistorycalData _historycalData;
        /// <summary>
        /// False by default, so trade MAE/MFE is not computed from bars unless something sets it.
        /// </summary>
        private static bool _bCalcMAEMFE;
        /// <summary>
        /// Created during the class's static initialisation, before any property is read; the
        /// setter can swap in another form.
        /// </summary>
        private static FormAnalyticsSettings _formAnalyticsSettings = new FormAnalyticsSettings();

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

        public static clHistorycalData HistorycalData
        {
            get { return _historycalData; }
            set { _historycalData = value; }
        }

        /// <summary>
        /// Считать MAE/MFE сделок по барам
        /// </summary>
        public static bool bCalcMAEMFE
        {
            get { return _bCalcMAEMFE; }
            set { _bCalcMAEMFE = value; }
        }

        public static FormAnalyticsSettings FormAnalyticsSettings
        {
            get { return _formAnalyticsSettings; }
            set { _formAnalyticsSettings = value; }
        }
    }
}
