/*
 * Supplies price bars for each instrument name from text files in one folder and answers the
 * lowest Low and highest High within a time range. Each name's file is read once, on first
 * request, and kept in memory. Later changes to that file are not seen by the same instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Evredex.HistorycalData
{
    /// <summary>
    /// Бар: время начала и цены
    /// </summary>
    public class Bar
    {
        private DateTime _time;
        private decimal _high;
        private decimal _low;

        public DateTime Time
        {
            get { return _time; }
            set { _time = value; }
        }

        public decimal High
        {
            get { return _high; }
            set { _high = value; }
        }

        public decimal Low
        {
            get { return _low; }
            set { _low = value; }
        }
    }

    /// <summary>
    /// Исторические данные: бары по имени из файлов папки (имя.txt, строка на бар:
    /// yyyy-MM-dd HH:mm;open;high;low;close)
    /// </summary>
    public class clHistorycalData
    {
        private string _path;
        /// <summary>
        /// Cache keyed by name. It also keeps the empty lists of names that have no file, so the
        /// disk is not checked again.
        /// </summary>
        private Dictionary<string, List<Bar>> _bars = new Dictionary<string, List<Bar>>();

        public clHistorycalData(string path)
        {
            Path = path;
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        private List<Bar> GetBars(string name)
        {
            List<Bar> bars;
            if (!_bars.TryGetValue(name, out bars))
            {
                bars = new List<Bar>();
                string file = System.IO.Path.Combine(Path, name + ".txt");
                // A missing file leaves an empty bar list, which is cached like any other.
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] fields = line.Split(';');
                        // Lines with fewer than five fields, or starting with '#', are skipped.
                        // Open and close are not stored, and a bad date or price still throws.
                        if (fields.Length < 5 || line.StartsWith("#")) continue;
                        bars.Add(new Bar {
                            Time = DateTime.ParseExact(fields[0], "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture),
                            High = decimal.Parse(fields[2], CultureInfo.InvariantCulture),
                            Low = decimal.Parse(fields[3], CultureInfo.InvariantCulture)
                        });
                    }
                }
                _bars[name] = bars;
            }
            return bars;
        }

        /// <summary>
        /// Наименьший Low баров между двумя моментами; 0, если баров нет
        /// </summary>
        public decimal FindMinValueFromBars(string name, DateTime dateFrom, DateTime dateTo)
        {
            // The range includes both ends, and DefaultIfEmpty makes an empty range give 0 instead
            // of throwing. Example: lows of 10.5 and 9.8 inside the range give 9.8.
            return GetBars(name).Where(p => p.Time >= dateFrom && p.Time <= dateTo).Select(p => p.Low).DefaultIfEmpty().Min();
        }

        /// <summary>
        /// Наибольший High баров между двумя моментами; 0, если баров нет
        /// </summary>
        public decimal FindMaxValueFromBars(string name, DateTime dateFrom, DateTime dateTo)
        {
            return GetBars(name).Where(p => p.Time >= dateFrom && p.Time <= dateTo).Select(p => p.High).DefaultIfEmpty().Max();
        }
    }
}
