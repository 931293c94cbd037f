using System;
using Evredex.Utils;

namespace Evredex.Analytics.Depo
{
    /// <summary>
    /// Изменение депозита: ввод (DeltaSum больше 0) или вывод (меньше 0) денег
    /// </summary>
    public class ChangingDepoItemData
    {
        private DateTime _date;
        private double _deltaSum;

        public ChangingDepoItemData(DateTime date, double deltaSum)
        {
            Date = date;
            DeltaSum = deltaSum;
        }

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public double DeltaSum
        {
            get { return _deltaSum; }
            set { _deltaSum = value; }
        }
    }

    /// <summary>
    /// Депозит: начальная сумма и ее изменения
    /// </summary>
    public class Depo
    {
        private double _startDepo = double.NaN;
        private MyList<ChangingDepoItemData> _listChangingDepo = new MyList<ChangingDepoItemData>();

        #region Properties

        /// <summary>
        /// Начальный депозит; NaN, если он не задан
        /// </summary>
        public double StartDepo
        {
            get { return _startDepo; }
            set { _startDepo = value; }
        }

        public MyList<ChangingDepoItemData> ListChangingDepo
        {
            get { return _listChangingDepo; }
            set { _listChangingDepo = value; }
        }

        #endregion

        /// <summary>
        /// Сумма изменений депозита в дни строго между двумя датами
        /// </summary>
        public double FindChangingDepo(DateTime dateFrom, DateTime dateTo)
        {
            return SumChangingDepo(item => item.Date.Date > dateFrom.Date && item.Date.Date < dateTo.Date);
        }

        /// <summary>
        /// Ввод денег за день
        /// </summary>
        public double FindPositiveChangeDepo(DateTime date)
        {
            return SumChangingDepo(item => item.Date.Date == date.Date && item.DeltaSum > 0);
        }

        /// <summary>
        /// Вывод денег за день (отрицательная сумма)
        /// </summary>
        public double FindNegativeChangeDepo(DateTime date)
        {
            return SumChangingDepo(item => item.Date.Date == date.Date && item.DeltaSum < 0);
        }

        private double SumChangingDepo(Predicate<ChangingDepoItemData> match)
        {
            double sum = 0;
            foreach (ChangingDepoItemData item in ListChangingDepo.FindAll(match))
            {
                sum += item.DeltaSum;
            }
            return sum;
        }
    }
}
