/*
 * Starts the desktop application. It sets up logging and creates the currency and instruments
 * databases if they are missing. It then fills the shared clGlobalVarGeneral references and the
 * support path from the app config and runs the main form. The order matters because later objects
 * take earlier ones, for example InstrumentsDB is built with the CurrencyDB.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;
using Evredex.Analytics.Forms;
using Evredex.Currency;
using Evredex.HistorycalData;
using Evredex.Instruments;
using Evredex.Instruments.Linq;
using Evredex.Log;
using Evredex.Utils;

namespace Evredex.Analytics
{
    static class Program
    {
        private static string _sSupportPath;

        /// <summary>
        /// Адрес сайта поддержки
        /// </summary>
        public static string sSupportPath
        {
            get { return _sSupportPath; }
            set { _sSupportPath = value; }
        }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            clGlobalVarGeneral.Logger = new LogClass(Path.Combine(Application.StartupPath, "Logging.config"), "loggingConfiguration");

            CurrencyDB currencyDB = new CurrencyDB(GetConnectionString("CurrencyDB"));
            if (!currencyDB.DatabaseExists())
                currencyDB.CreateDatabase();
            clGlobalVarGeneral.CurrencyDB = currencyDB;

            string instruments = GetConnectionString("InstrumentsDB");
            // A short-lived context only creates the instruments database when it is missing. It
            // is disposed before InstrumentsDB is built from the same connection string.
            using (InstrumentsContext context = new InstrumentsContext(instruments))
            {
                if (!context.DatabaseExists())
                    context.CreateDatabase();
            }
            clGlobalVarGeneral.InstrumentsDB = new InstrumentsDB(instruments, currencyDB);

            clGlobalVarGeneral.HistorycalData = new clHistorycalData(
                Path.Combine(Application.StartupPath, ConfigurationManager.AppSettings["HistorycalDataPath"]));
            sSupportPath = ConfigurationManager.AppSettings["SupportPath"];

            Application.Run(new FormResultAnalize());
        }

        /// <summary>
        /// Строка подключения к базе из конфигурации; файл базы - относительно папки программы
        /// </summary>
        private static string GetConnectionString(string name)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = ConfigurationManager.ConnectionStrings[name].ConnectionString;
            // Makes Data Source relative to the program folder: a relative value is joined to
            // StartupPath, and Path.Combine keeps an absolute value as it is. A missing connection
            // string name or a missing Data Source key throws.
            builder["Data Source"] = Path.Combine(Application.StartupPath, (string)builder["Data Source"]);
            return builder.ConnectionString;
        }
    }
}
