/*
 * Builds one closed round-trip trade from its entry and exit and computes the derived figures at
 * construction. It first uses the global instruments database to get a ruble value per price point
 * at the entry time and at the exit time. It then computes a direction-signed price change, gross
 * profit, commissions, net profit and holding time. When the global MAE/MFE flag is on, it also
 * reads historical bars for extremes and efficiency ratios. All results live in plain read/write
 * properties, so callers can overwrite any of them afterwards.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Evredex.Analytics.Utils;
using Evredex.Currency;
using Evredex.Instruments;
using Evredex.Log;
using Evredex.Utils;

namespace Evredex.Analytics.Trades
{
    public class TradesClosedItemData
    {
        private int _numTrade;

        private TypeTrade _typePos;

        private string _symbol;

        private int _count;

        /// <summary>
        /// Field for the entry time, read and written only through EntryDateTime.
        /// </summary>
        private DateTime _dateTimEntry;
        private Double _entryPricePunkt;
        private Double _entryPricePunktRub;
        private Double _entryPriceRub;
        private string _entryDescr;

        private DateTime _dateTimeExit;
        private Double _exitPricePunkt;
        private Double _exitPricePunktRub;
        private Double _exitPriceRub;
        private string _exitDescr;
        
        private Double _changePricePunkt;
        private Double _changePriceRub;
        private Double _persentChangePricePunkt;

        private Double _bruttoProfitPunkt;
        private Double _bruttoProfitRub;
        /// <summary>
        /// Not assigned by the constructor; it stays 0 until a caller sets BruttoTotalProfitRub.
        /// </summary>
        private Double _bruttoTotalProfitRub;
        
        private Double _comissionBirga;
        private Double _comissionBroker;
        private Double _nettoProfitRub;
        /// <summary>
        /// Not assigned by the constructor; it stays 0 until a caller sets NettoTotalProfitRub.
        /// </summary>
        private Double _nettoTotalProfitRub;

        private TimeSpan _timeIn;

        /// <summary>
        /// Stays 0 unless the global MAE/MFE flag is on during construction; the same holds for MFE
        /// and the three efficiency fields below.
        /// </summary>
        private Double _mae;
        private Double _mfe;

        private Double _genEff;		
        private Double _enterEff;	
        private Double _exitEff;		

        /// <summary>
        /// Leaves every value at its default; no lookups or calculations run.
        /// </summary>
        public TradesClosedItemData() { }

        public TradesClosedItemData(TypeTrade typePos, string symbol, int count,
                                    DateTime entryDateTime, double entryPricePunkt, 
                                    DateTime exitDateTime, double exitPricePunkt,                                    
                                    double comissionBirga, double comissionBroker, string entryDescr, string exitDescr)
        {
            // Symbol, Count and the times must be assigned first, because the lookups and formulas
            // below read them back through the properties.
            TypePos = typePos;
            Symbol = symbol;
            Count = count;

            EntryDateTime = entryDateTime;
            EntryPricePunkt = entryPricePunkt;

            ExitDateTime = exitDateTime;
            ExitPricePunkt = exitPricePunkt;

            
            // Ruble value of one price point at each moment; entry and exit may differ because
            // each lookup is keyed by its own time.
            EntryPricePunktRub = clGlobalVarGeneral.InstrumentsDB.FavInstr_GetPricePunktForSymbol_RUB(Symbol, EntryDateTime);
            ExitPricePunktRub = clGlobalVarGeneral.InstrumentsDB.FavInstr_GetPricePunktForSymbol_RUB(Symbol, ExitDateTime);

            // Ruble value of the price itself, e.g. price 100 at 2 rubles per point gives 200.
            EntryPriceRub = EntryPricePunktRub*EntryPricePunkt;
            ExitPriceRub = ExitPricePunktRub*ExitPricePunkt;

            // Positive means favourable for either side. Buy entry 100, exit 110 gives +10; Sell
            // with the same prices gives -10. Any other type gives NaN, which then carries into
            // ChangePriceRub and PersentChangePricePunkt.
            if (TypePos == TypeTrade.Buy)
            {
                ChangePricePunkt = ExitPricePunkt - EntryPricePunkt;
            }
            else if (TypePos == TypeTrade.Sell)
            {
                ChangePricePunkt = (ExitPricePunkt - EntryPricePunkt)*-1;
            }
            else
            {
                ChangePricePunkt = Double.NaN;
            }

            // Converted at the exit-time rate only, not at the entry rate.
            ChangePriceRub = ChangePricePunkt*ExitPricePunktRub;
            // Percent of the entry price: +10 on entry 100 gives 10. An entry price of 0 yields
            // infinity or NaN under double division.
            PersentChangePricePunkt = ChangePricePunkt/EntryPricePunkt*100;

            // Same sign rule as ChangePricePunkt, scaled by Count. Buy 3 lots from 100 to 110
            // gives 30 points; at 2 rubles per point at exit, BruttoProfitRub becomes 60.
            if (TypePos == TypeTrade.Buy)
            {
                BruttoProfitPunkt = ((ExitPricePunkt - EntryPricePunkt)*Count);
            }
            else if (TypePos == TypeTrade.Sell)
            {
                BruttoProfitPunkt = ((ExitPricePunkt - EntryPricePunkt)*Count)*-1;
            }
            else
            {
                BruttoProfitPunkt = Double.NaN;
            }

            BruttoProfitRub = BruttoProfitPunkt*ExitPricePunktRub;

            TimeIn = TimeRetentionTrade.CalculateRetentionTime(entryDateTime, exitDateTime);

            // A nonzero commission argument is taken as the total and is not multiplied by Count.
            // Zero means "look it up", and the looked-up per-unit value is then multiplied by
            // Count.
            if (comissionBirga != 0)
            {
                ComissionBirga = comissionBirga;
            }
            else
            {
                ComissionBirga = clGlobalVarGeneral.InstrumentsDB.FavInstr_GetComisBirga(Symbol, EntryDateTime, ExitDateTime) * Count;
            }

            if (comissionBroker != 0)
            {
                ComissionBroker = comissionBroker;
            }
            else
            {
                ComissionBroker = clGlobalVarGeneral.InstrumentsDB.FavInstr_GetComisBroker(Symbol, EntryDateTime, ExitDateTime) * Count;
            }

            EntryDescr = entryDescr;
            ExitDescr= exitDescr;

            // Net result in rubles; a NaN gross profit (non Buy/Sell type) makes this NaN too.
            NettoProfitRub = BruttoProfitRub - ComissionBirga - ComissionBroker;

            // The bar series key is the symbol with "LASTDEAL" appended, searched between the
            // entry and exit times.
            if (clGlobalVarGeneral.bCalcMAEMFE)
            {
                decimal minPrice = clGlobalVarGeneral.HistorycalData.FindMinValueFromBars(symbol + "LASTDEAL", entryDateTime, exitDateTime);
                decimal maxPrice = clGlobalVarGeneral.HistorycalData.FindMaxValueFromBars(symbol + "LASTDEAL", entryDateTime, exitDateTime);

                // MAE is the worst excursion against the position and MFE the best in its favour,
                // both in points. Buy at 100 with bar min 95 and max 112 gives MAE -5 and MFE 12.
                // Any type other than Buy takes the Sell branch.
                if (typePos == TypeTrade.Buy)
                {
                    MAE = (Double)minPrice - entryPricePunkt;
                    MFE = (Double)maxPrice - entryPricePunkt;
                }
                else
                {
                    MAE = entryPricePunkt - (Double) maxPrice;
                    MFE = entryPricePunkt - (Double)minPrice;
                }

                // The efficiency ratios take the signed change together with the MAE/MFE just
                // computed, so they must run after them.
                GenEff = IndicatorsOfTrade.GenEff(ChangePricePunkt, MAE, MFE);
                EnterEff = IndicatorsOfTrade.EnterEff(MAE, MFE);
                ExitEff = IndicatorsOfTrade.ExitEff(ChangePricePunkt, MAE, MFE);
            }
        }
    
        #region Properties

        #region Общее

        public int NumTrade
        {
            get { return _numTrade; }
            set { _numTrade = value; }
        }

        public TypeTrade TypePos
        {
            get { return _typePos; }
            set { _typePos = value; }
        }

        /// <summary>
        /// Read-only view of the position type as its underlying enum integer.
        /// </summary>
        public int TypePosInt
        {
            get { return (int) _typePos; }
        }

        public string Symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }

        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        public DateTime EntryDateTime
        {
            get { return _dateTimEntry; }
            set { _dateTimEntry = value; }
        }

        public Double EntryPricePunkt
        {
            get { return _entryPricePunkt; }
            set { _entryPricePunkt = value; }
        }

        public Double EntryPricePunktRub
        {
            get { return _entryPricePunktRub; }
            set { _entryPricePunktRub = value; }
        }

        /// <summary>
        /// Set by the constructor as EntryPricePunktRub times EntryPricePunkt.
        /// </summary>
        public Double EntryPriceRub
        {
            get { return _entryPriceRub; }
            set { _entryPriceRub = value; }
        }

        public string EntryDescr
        {
            get { return _entryDescr; }
            set { _entryDescr = value; }
        }


        public DateTime ExitDateTime
        {
            get { return _dateTimeExit; }
            set { _dateTimeExit = value; }
        }

        public Double ExitPricePunkt
        {
            get { return _exitPricePunkt; }
            set { _exitPricePunkt = value; }
        }

        public Double ExitPricePunktRub
        {
            get { return _exitPricePunktRub; }
            set { _exitPricePunktRub = value; }
        }

        /// <summary>
        /// Set by the constructor as ExitPricePunktRub times ExitPricePunkt.
        /// </summary>
        public Double ExitPriceRub
        {
            get { return _exitPriceRub; }
            set { _exitPriceRub = value; }
        }

        public string ExitDescr
        {
            get { return _exitDescr; }
            set { _exitDescr = value; }
        }

        #endregion 


        #region Результат результат сделки без учета сборов
        //Результат сделки без учета сборов
        public Double ChangePricePunkt
        {
            get { return _changePricePunkt; }
            set { _changePricePunkt = value; }
        }

        /// <summary>
        /// Per-unit change in rubles, valued at the exit-time rate.
        /// </summary>
        public Double ChangePriceRub
        {
            get { return _changePriceRub; }
            set { _changePriceRub = value; }
        }

        public Double PersentChangePricePunkt
        {
            get { return _persentChangePricePunkt; }
            set { _persentChangePricePunkt = value; }
        }

        #endregion 

        #region Результат сделки без учета банковских сборов
        //Результат сделки без учета банковских сборов
        public Double BruttoProfitPunkt
        {
            get { return _bruttoProfitPunkt; }
            set { _bruttoProfitPunkt = value; }
        }

        /// <summary>
        /// Gross profit in points times ExitPricePunktRub.
        /// </summary>
        public Double BruttoProfitRub
        {
            get { return _bruttoProfitRub; }
            set { _bruttoProfitRub = value; }
        }

        public Double BruttoTotalProfitRub
        {
            get { return _bruttoTotalProfitRub; }
            set { _bruttoTotalProfitRub = value; }
        }

        #endregion 

        #region Результат сделки с учетом банковских сборов
        //Результат сделки с учетом банковских сборов
        public Double ComissionBirga
        {
            // Total exchange fee for the whole Count, either as passed in or looked up per unit
            // and multiplied by Count.
            get { return _comissionBirga; }
            set { _comissionBirga = value; }
        }

        public Double ComissionBroker
        {
            get { return _comissionBroker; }
            set { _comissionBroker = value; }
        }

        /// <summary>
        /// BruttoProfitRub minus both commissions.
        /// </summary>
        public Double NettoProfitRub
        {
            get { return _nettoProfitRub; }
            set { _nettoProfitRub = value; }
        }

        public Double NettoTotalProfitRub
        {
            get { return _nettoTotalProfitRub; }
            set { _nettoTotalProfitRub = value; }
        }

        #endregion 


        #region  Время удержания 


        /// <summary>
        /// Computed by TimeRetentionTrade from the entry and exit times passed to the constructor.
        /// </summary>
        public TimeSpan TimeIn
        {
            get { return _timeIn; }
            set { _timeIn = value; }
        }

        #endregion 


        #region Индикаторы сделки

        public Double MAE
        {
            get { return _mae; }
            set { _mae = value; }
        }

        public Double MFE
        {
            get { return _mfe; }
            set { _mfe = value; }
        }

        public Double GenEff
        {
            get { return _genEff; }
            set { _genEff = value; }
        }

        public Double EnterEff
        {
            get { return _enterEff; }
            set { _enterEff = value; }
        }

        public Double ExitEff
        {
            get { return _exitEff; }
            set { _exitEff = value; }
        }
        #endregion
        #endregion
    }
}
