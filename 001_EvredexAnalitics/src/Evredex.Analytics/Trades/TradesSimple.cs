/*
 * Holds a list of single executions; the constructor creates it empty, and the List setter can
 * replace it.
 */
using Evredex.Utils;

namespace Evredex.Analytics.Trades
{
    public class TradesSimple
    {
        private MyList<TradesSimpleItemData> _list;

        #region Конструкторы

        public TradesSimple()
        {
            List = new MyList<TradesSimpleItemData>();
        }

        #endregion

        #region Properties

        public MyList<TradesSimpleItemData> List
        {
            get { return _list; }
            set { _list = value; }
        }

        #endregion 
    }
}
