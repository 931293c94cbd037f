/*
 * Loads numbered UI strings from Language.txt in the program folder and exposes them through a
 * static, replaceable clLanguage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Evredex.Analytics.Utils
{
    /// <summary>
    /// Строки языка программы по номерам (файл Language.txt: строка "номер=текст")
    /// </summary>
    public class clLanguage
    {
        private Dictionary<int, string> _data = new Dictionary<int, string>();

        public clLanguage(string fileName)
        {
            foreach (string line in File.ReadAllLines(fileName, Encoding.UTF8))
            {
                int equal = line.IndexOf('=');
                // equal > 0 requires a non-empty key before '='. A non-numeric key throws, a
                // repeated number keeps the last text, and a literal \n becomes a line break.
                if (equal > 0 && !line.StartsWith("#"))
                    _data[int.Parse(line.Substring(0, equal))] = line.Substring(equal + 1).Replace("\\n", Environment.NewLine);
            }
        }

        public Dictionary<int, string> Data
        {
            get { return _data; }
        }
    }

    public static class clGlobalVariable
    {
        /// <summary>
        /// Built when the class is first used. A missing or malformed file throws at that point as
        /// a TypeInitializationException.
        /// </summary>
        private static clLanguage _basicLang = new clLanguage(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language.txt"));

        public static clLanguage BasicLang
        {
            get { return _basicLang; }
            set { _basicLang = value; }
        }
    }
}
