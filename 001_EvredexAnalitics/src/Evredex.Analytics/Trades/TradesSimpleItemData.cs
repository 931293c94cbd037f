/*
 * Describes one single execution: symbol, time, side, quantity and price per unit. The constructor
 * turns the total exchange and broker commissions into per-unit values and precomputes the total
 * price. Copy makes a separate instance with the same field values.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Evredex.Log;
using Evredex.Utils;

namespace Evredex.Analytics.Trades
{
    public class TradesSimpleItemData
    {
        private String _symbol;
        private DateTime _dateTimeTrade;
        private TypeTrade _typePosition;
        private int _amount;
        private Double _pricePerOne;
        private Double _comissionBirgaPerOne;
        private Double _comissionBrokerPerOne;
        private Double _totalPrice;
        private String _descr;

        /// <summary>
        /// Leaves all fields at defaults; Copy uses it and then fills the values in.
        /// </summary>
        public TradesSimpleItemData()
        {
            
        }

        public TradesSimpleItemData(String symbol, DateTime dateTime, TypeTrade typePosition, int amount, 
                                    double pricePerOne, double comissionBirga, double comissionBroker, string descr)
        {
            Symbol = symbol;
            DateTimeTrade = dateTime;
            TypePosition = typePosition;
            Amount = amount;
            PricePerOne = pricePerOne;

            // Commissions arrive as totals for the whole execution and are divided by amount. A
            // commission of 10 on 4 units gives 2.5. An amount of 0 makes these infinity or NaN
            // under double division.
            ComissionBirgaPerOne = comissionBirga/amount;
            ComissionBrokerPerOne = comissionBroker/amount;

            // Price times quantity with no commissions included, e.g. 4 units at 25.5 give 102.
            TotalPrice = Amount*PricePerOne;            
            Descr = descr;
        }

        #region Properties

        public String Symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }

        public DateTime DateTimeTrade
        {
            get { return _dateTimeTrade; }
            set { _dateTimeTrade = value; }
        }

        public TypeTrade TypePosition
        {
            get { return _typePosition; }
            set { _typePosition = value; }
        }

        public int Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        public double PricePerOne
        {
            get { return _pricePerOne; }
            set { _pricePerOne = value; }
        }

        /// <summary>
        /// The setter is private; only the constructor and Copy assign it.
        /// </summary>
        public double ComissionBirgaPerOne
        {
            get { return _comissionBirgaPerOne; }
            private set { _comissionBirgaPerOne = value; }
        }

        public double ComissionBrokerPerOne
        {
            get { return _comissionBrokerPerOne; }
            private set { _comissionBrokerPerOne = value; }
        }

        public double TotalPrice
        {
            get { return _totalPrice; }
            private set { _totalPrice = value; }
        }

        public string Descr
        {
            get { return _descr; }
            private set { _descr = value; }
        }

        #endregion 

        /// <summary>
        /// A new object whose fields are assigned one by one. It can reach the private setters
        /// because it is inside the same class. Later changes to the copy's public properties do
        /// not affect the original.
        /// </summary>
        public TradesSimpleItemData Copy()
        {
            var item = new TradesSimpleItemData();
            item.Amount = Amount;
            item.ComissionBirgaPerOne = ComissionBirgaPerOne;
            item.ComissionBrokerPerOne = ComissionBrokerPerOne;
            item.DateTimeTrade = DateTimeTrade;
            item.Symbol = Symbol;
            item.PricePerOne = PricePerOne;
            item.TotalPrice = TotalPrice;
            item.TypePosition = TypePosition;
            item.Descr = Descr;

            return item;
        }
    }
}
