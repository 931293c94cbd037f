/*
 * Two helpers. One makes a typed number use the current culture's decimal separator. The other
 * reads the latest version and a download address from a support site, then offers the download or
 * reports the result through message boxes.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace Evredex.Utils
{
    public static class clUtils
    {
        /// <summary>
        /// Число, набранное с ',' или '.', в записи текущей культуры
        /// </summary>
        public static string ConvertDecimalSeparator(string text)
        {
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // Every ',' and '.' becomes the separator, so with ',' both "1.5" and "1,5" give
            // "1,5", while "1.000,5" gives "1,000,5".
            return text.Replace(",", separator).Replace(".", separator);
        }

        /// <summary>
        /// Читает с сайта поддержки последнюю версию программы (supportPath + "version.txt": версия и адрес загрузки).
        /// Если она новее, задает вопрос question ({0} - новая версия) и по "Да" открывает адрес загрузки;
        /// иначе, если reportWhenCurrent, сообщает, что версия последняя.
        /// </summary>
        public static void UpdateProgram(string supportPath, string currentVersion, string question, bool reportWhenCurrent)
        {
            string[] answer;
            Version latest;
            string address;
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    // Splitting on '\r' and '\n' with empty entries dropped accepts any line
                    // ending; the first line must hold the version and the second the address.
                    answer = client.DownloadString(supportPath + "version.txt").Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                }
                // A failed download, fewer than two lines or a bad version string all end in the
                // catch, which logs, shows an error and returns.
                latest = new Version(answer[0]);
                address = answer[1];
            }
            catch (Exception ex)
            {
                clGlobalVarGeneral.Logger.WriteLog(TraceEventType.Error, "Не удалось проверить обновление: " + ex.Message);
                MessageBox.Show("Не удалось получить сведения о новой версии: " + ex.Message, "Ошибка проверки обновления",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Versions compare part by part, so 1.10 is newer than 1.9. currentVersion is parsed
            // outside the try, so a bad one throws to the caller.
            if (latest > new Version(currentVersion))
            {
                if (MessageBox.Show(string.Format(question, answer[0]), "Доступна новая версия",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Process.Start(address);
                }
            }
            else if (reportWhenCurrent)
            {
                MessageBox.Show("У вас последняя версия программы: " + currentVersion, "Обновление не требуется",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
