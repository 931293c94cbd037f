using System;
using Evredex.Utils;

namespace Evredex.Analytics.Trades
{
    /// <summary>
    /// Интервал: с From по To
    /// </summary>
    public class DuoDateTime
    {
        private DateTime _from;
        private DateTime _to;

        /// <summary>
        /// No check that From precedes To. A reversed pair simply never matches.
        /// </summary>
        public DuoDateTime(DateTime from, DateTime to)
        {
            From = from;
            To = to;
        }

        public DateTime From
        {
            get { return _from; }
            set { _from = value; }
        }

        public DateTime To
        {
            get { return _to; }
            set { _to = value; }
        }
    }

    /// <summary>
    /// Список интервалов дат или времени дня для отбора сделок
    /// </summary>
    public class ListDuoDateTime
    {
        private MyList<DuoDateTime> _items = new MyList<DuoDateTime>();

        public MyList<DuoDateTime> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        /// <summary>
        /// Дата попадает в один из интервалов дат
        /// </summary>
        public bool DateInInterval(DateTime dateTime)
        {
            // Compares whole dates, inclusive at both ends. Time of day is ignored. An empty list
            // returns false.
            return Items.Exists(p => dateTime.Date >= p.From.Date && dateTime.Date <= p.To.Date);
        }

        /// <summary>
        /// Время дня попадает в один из интервалов времени
        /// </summary>
        public bool TimeInInterval(DateTime dateTime)
        {
            // Compares time of day only, inclusive. A span crossing midnight (From 22:00, To
            // 02:00) never matches, because no time is both at or after 22:00 and at or before
            // 02:00.
            return Items.Exists(p => dateTime.TimeOfDay >= p.From.TimeOfDay && dateTime.TimeOfDay <= p.To.TimeOfDay);
        }
    }
}
