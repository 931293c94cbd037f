/*
 * Maps two tables for LINQ to SQL: Currency holds a rate and a nominal for a currency code on a
 * date, and TypesCurrency pairs a symbol with such a code. Both take the class name as the table
 * name. Each column's Storage makes LINQ to SQL read and write the private fields, so the property
 * setters are skipped when rows are loaded. The two share Vcode but declare no association, so
 * matching them is up to queries.
 */
using System;
using System.Data.Linq.Mapping;

namespace Evredex.Currency
{
    /// <summary>
    /// Класс описывает таблицу Currency: курс валюты на дату
    /// </summary>
    [Table()]
    [global::System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    public class Currency
    {
        private int _ID;

        private DateTime _CursDate;

        private string _Vcode;

        private Nullable<decimal> _Vcurs;

        private Nullable<decimal> _Vnom;

        /// <summary>
        /// The database assigns the identity; AutoSync.OnInsert copies it back into _ID after an
        /// insert is submitted, so a value set before inserting is not sent.
        /// </summary>
        [Column(Storage = "_ID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        [Column(Storage = "_CursDate", DbType = "DateTime NOT NULL")]
        public DateTime CursDate
        {
            get { return _CursDate; }
            set { _CursDate = value; }
        }

        [Column(Storage = "_Vcode", CanBeNull = false, DbType = "NVarChar(10) NOT NULL")]
        public string Vcode
        {
            get { return _Vcode; }
            set { _Vcode = value; }
        }

        /// <summary>
        /// Nullable because the column allows NULL: a row with no rate reads as null, not zero.
        /// </summary>
        [Column(Storage = "_Vcurs", DbType = "Decimal(18,4)")]
        public Nullable<decimal> Vcurs
        {
            get { return _Vcurs; }
            set { _Vcurs = value; }
        }

        [Column(Storage = "_Vnom", DbType = "Decimal(18,4)")]
        public Nullable<decimal> Vnom
        {
            get { return _Vnom; }
            set { _Vnom = value; }
        }
    }

    /// <summary>
    /// Класс описывает таблицу TypesCurrency: символ валюты и ее код ЦБ РФ
    /// </summary>
    [Table()]
    [global::System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    public class TypesCurrency
    {
        private int _ID;

        private string _Symbol;

        private string _Vcode;

        [Column(Storage = "_ID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        [Column(Storage = "_Symbol", CanBeNull = false, DbType = "NVarChar(10) NOT NULL")]
        public string Symbol
        {
            get { return _Symbol; }
            set { _Symbol = value; }
        }

        [Column(Storage = "_Vcode", CanBeNull = false, DbType = "NVarChar(10) NOT NULL")]
        public string Vcode
        {
            get { return _Vcode; }
            set { _Vcode = value; }
        }
    }
}
