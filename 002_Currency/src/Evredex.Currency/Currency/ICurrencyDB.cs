using System;

namespace Evredex.Currency
{
    /// <summary>
    /// База курсов валют, как ее видит программа
    /// </summary>
    public interface ICurrencyDB
    {
        DateTime UpdateCurrencyUSD_CBRF(DateTime dateFrom, string charCode);
        DateTime GetFirstDate(string curType);
        DateTime GetLastDate(string curType);
        decimal GetCurrencyCursFromDB(string curType, DateTime date);
    }
}
