namespace Evredex.Analytics.Forms
{
    /// <summary>
    /// Настройки расчета
    /// </summary>
    public class FormAnalyticsSettings
    {
        private bool _bFIFO = true;

        /// <summary>
        /// Закрывать позиции по FIFO (иначе LIFO)
        /// </summary>
        public bool bFIFO
        {
            get { return _bFIFO; }
            set { _bFIFO = value; }
        }
    }
}
