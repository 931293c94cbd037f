using System;

namespace Evredex.Utils
{
    /// <summary>
    /// Статистика ряда значений
    /// </summary>
    public static class clMath
    {
        /// <summary>
        /// Среднее значение
        /// </summary>
        public static double sredn(MyList<double> list)
        {
            double sum = 0;
            foreach (double value in list)
            {
                sum += value;
            }
            return sum / list.Count;
        }

        /// <summary>
        /// Дисперсия: средний квадрат отклонения от среднего
        /// </summary>
        public static double dispers(MyList<double> list)
        {
            double average = sredn(list);
            double sum = 0;
            foreach (double value in list)
            {
                sum += (value - average) * (value - average);
            }
            return sum / list.Count;
        }

        /// <summary>
        /// Стандартное отклонение
        /// </summary>
        public static double standotkl(MyList<double> list)
        {
            return Math.Sqrt(dispers(list));
        }

        /// <summary>
        /// Коэффициент вариации: отношение стандартного отклонения к среднему
        /// </summary>
        public static double coefVariation(MyList<double> list)
        {
            return standotkl(list) / sredn(list);
        }
    }
}
