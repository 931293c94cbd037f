/*
 * Describes one execution together with its running position before and after, as produced by
 * TradesSimplePlus. From those two values the constructor decides whether the execution enlarged
 * the exposure.
 */
using System;
using Evredex.Utils;

namespace Evredex.Analytics.Trades
{
    public class TradesSimplePlusItemData
    {
        private int _numTrade;
        private string _symbol;
        private DateTime _dateTimeTrade;
        private TypeTrade _typePosition;
        private int _amount;
        private Double _pricePerOnePunkt;
        /// <summary>
        /// Both position values are passed in as ints and stored as doubles.
        /// </summary>
        private Double _inPosition;
        private Double _inPositionPrev;
        private bool _increase;
        private String _descr;

        #region Конструкторы

        /// <summary>
        /// The positions must already include this execution: inPosition is after it and
        /// inPositionPrev is before it.
        /// </summary>
        public TradesSimplePlusItemData(String symbol, DateTime dateTime, TypeTrade typePosition, int amount,
                                        double pricePerOne, int inPosition, int inPositionPrev, int iNum, string descr)
        {
            Symbol = symbol;
            DateTimeTrade = dateTime;
            TypePosition = typePosition;
            Amount = amount;
            PricePerOnePunkt = pricePerOne;

            InPosition = inPosition;
            InPositionPrev = inPositionPrev;

            // Short before: true if the short deepens (-2 to -5) or flips to long (-2 to 1); false
            // if it shrinks or closes (-2 to -1, or -2 to 0).
            if (InPositionPrev < 0)
            {
                if (InPosition < InPositionPrev || inPosition > 0)
                {
                    _increase = true;
                }
                else
                {
                    _increase = false;
                }
            }
            else if (InPositionPrev > 0)
            {
                if (InPosition > InPositionPrev || inPosition < 0)
                {
                    _increase = true;
                }
                else
                {
                    _increase = false;
                }
            }
            else if (InPositionPrev == 0)
            {
                _increase = true;
            }

            Descr = descr;

            // Sequence number assigned by TradesSimplePlus across all symbols.
            NumTrade = iNum;
        }

        #endregion

        #region Properties

        public int NumTrade
        {
            get { return _numTrade; }
            set { _numTrade = value; }
        }

        /// <summary>
        /// Read-only view of the position type as its underlying enum integer.
        /// </summary>
        public int TypePosInt
        {
            get { return (int)_typePosition; }
        }

        public string Symbol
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

        public double PricePerOnePunkt
        {
            get { return _pricePerOnePunkt; }
            set { _pricePerOnePunkt = value; }
        }

        public double InPosition
        {
            get { return _inPosition; }
            set { _inPosition = value; }
        }

        public double InPositionPrev
        {
            get { return _inPositionPrev; }
            set { _inPositionPrev = value; }
        }

        /// <summary>
        /// Holds the constructor's result; the public setter lets callers overwrite it.
        /// </summary>
        public bool Increase
        {
            get { return _increase; }
            set { _increase = value; }
        }

        public string Descr
        {
            get { return _descr; }
            set { _descr = value; }
        }
        
        #endregion 
    }
}
