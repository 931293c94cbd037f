/*
 * Reads and writes a line-based text file of trading results held in an AnalizeResultsOfTrade: the
 * start deposit, deposit changes and deals. LoadTradesFromFile picks each line's record type from
 * its first field. SaveTradesToFile writes the same three record types with the same date formats
 * and separators. The dialog overloads only ask for a file name and pass it on.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Evredex.Analytics.AnalizeTrades;
using Evredex.Analytics.Depo;
using Evredex.Analytics.Trades;
using Evredex.Utils;

namespace Evredex.Analytics.Utils.IO
{
    /// <summary>
    /// Откуда загружены сделки
    /// </summary>
    public enum TypeLoad
    {
        tlNone,
        tlTXT
    }

    /// <summary>
    /// Файл сделок: текст, поля через ';', числа и даты в инвариантной культуре, строки с '#' - комментарии.
    /// DEPO;начальный депозит
    /// DEPOCHANGE;yyyy-MM-dd;сумма (ввод больше 0, вывод меньше 0)
    /// DEAL;yyyy-MM-dd HH:mm:ss;инструмент;Buy|Sell;количество;цена;сбор биржи;сбор брокера;описание
    /// </summary>
    public static class FileUtilsTrades
    {
        /// <summary>
        /// Shared by loading and saving, so dates are written and parsed the same way. Deal times
        /// carry whole seconds only, so any fraction of a second is lost when saving.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd";
        private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        private const string FileFilter = "Сделки (*.txt)|*.txt|Все файлы (*.*)|*.*";

        public static AnalizeResultsOfTrade LoadTradesFromFile(TypeLoad typeLoad, string fileName)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            AnalizeResultsOfTrade results = new AnalizeResultsOfTrade();
            results.TypeLoad = typeLoad;
            results.FileName = fileName;

            foreach (string line in File.ReadAllLines(fileName, Encoding.UTF8))
            {
                // Skips blank lines and lines that start with '#'. A '#' after leading spaces is
                // not treated as a comment.
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                    continue;
                // Splits into at most 9 fields, so the ninth field keeps the rest of the line,
                // including any ';' inside a deal description.
                string[] fields = line.Split(new char[] { ';' }, 9);
                // Record tags are case-sensitive. An unknown tag throws FormatException naming the
                // file and the line, and a bad number or date throws as well, so one bad line
                // aborts the whole load.
                switch (fields[0])
                {
                    case "DEPO":
                        // If the file has more than one DEPO line, the last one wins.
                        results.Depo.StartDepo = double.Parse(fields[1], inv);
                        break;
                    case "DEPOCHANGE":
                        results.Depo.ListChangingDepo.Add(new ChangingDepoItemData(
                            DateTime.ParseExact(fields[1], DateFormat, inv), double.Parse(fields[2], inv)));
                        break;
                    case "DEAL":
                        // Deals are added in file order, not sorted. The Buy/Sell field must match
                        // a TypeTrade member name exactly. Fields 6 and 7 are passed on as
                        // written, and the description is empty when the line has only 8 fields.
                        results.Trades.All.List.Add(new TradesSimpleItemData(fields[2],
                            DateTime.ParseExact(fields[1], DateTimeFormat, inv),
                            (TypeTrade)Enum.Parse(typeof(TypeTrade), fields[3]), int.Parse(fields[4], inv),
                            double.Parse(fields[5], inv), double.Parse(fields[6], inv), double.Parse(fields[7], inv),
                            fields.Length > 8 ? fields[8] : ""));
                        break;
                    default:
                        throw new FormatException(fileName + ": " + line);
                }
            }
            return results;
        }

        /// <summary>
        /// Спрашивает файл и загружает его; при отмене - пустые результаты (tlNone)
        /// </summary>
        public static AnalizeResultsOfTrade LoadTradesFromFileOpenDialog()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = FileFilter;
                // On cancel the caller gets a new empty results object with tlNone and an empty
                // FileName, not null.
                if (dialog.ShowDialog() != DialogResult.OK)
                    return new AnalizeResultsOfTrade();
                return LoadTradesFromFile(TypeLoad.tlTXT, dialog.FileName);
            }
        }

        /// <summary>
        /// Спрашивает, куда сохранить, и сохраняет сделки и депозит
        /// </summary>
        public static void SaveTradesToFile(AnalizeResultsOfTrade results)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = FileFilter;
                if (dialog.ShowDialog() == DialogResult.OK)
                    SaveTradesToFile(results, dialog.FileName);
            }
        }

        public static void SaveTradesToFile(AnalizeResultsOfTrade results, string fileName)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            StringBuilder text = new StringBuilder();
            // NaN marks an unset start deposit, so the DEPO line is written only when a value was
            // set.
            if (!double.IsNaN(results.Depo.StartDepo))
                text.AppendLine("DEPO;" + results.Depo.StartDepo.ToString("R", inv));
            foreach (ChangingDepoItemData item in results.Depo.ListChangingDepo)
                text.AppendLine(string.Format(inv, "DEPOCHANGE;{0};{1:R}", item.Date.ToString(DateFormat, inv), item.DeltaSum));
            // The R format writes each double so that it parses back to the same value. The fee
            // columns are the per-one fees multiplied by Amount, giving a total for the deal.
            foreach (TradesSimpleItemData deal in results.Trades.All.List)
                text.AppendLine(string.Format(inv, "DEAL;{0};{1};{2};{3};{4:R};{5:R};{6:R};{7}",
                    deal.DateTimeTrade.ToString(DateTimeFormat, inv), deal.Symbol, deal.TypePosition, deal.Amount,
                    deal.PricePerOne, deal.ComissionBirgaPerOne * deal.Amount, deal.ComissionBrokerPerOne * deal.Amount, deal.Descr));
            File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
        }
    }
}
