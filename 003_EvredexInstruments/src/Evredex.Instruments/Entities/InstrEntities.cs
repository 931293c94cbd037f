/*
 * FavInstr is a LINQ to SQL entity. The table is mapped from attributes, and each public property
 * is tied to a private field through the Storage setting of its ColumnAttribute, so LINQ to SQL
 * fills those fields directly when it loads rows. Every setter, except the one for Decimals,
 * follows the same steps. It first compares the old and new values, then raises PropertyChanging,
 * stores the value, and finally raises PropertyChanged with a name produced by
 * StringDecoder.DecodeBase64Text. Decimals stops after storing the value and raises no
 * PropertyChanged. The DataContext relies on PropertyChanging to learn which entities were
 * modified and which values they had before the change, so the order of these steps matters.
 */
using System;
using Evredex.Currency;

namespace Evredex.Instruments.Entities
{
    /// <summary>
    /// Класс описывает таблицу FavInstr
    /// </summary>
    [System.Data.Linq.Mapping.TableAttribute()]
    [global::System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    public class FavInstr : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging
    {

        /// <summary>
        /// A single static instance is reused for every PropertyChanging notification, so setting a
        /// property does not allocate new event arguments.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);

        private string _LongCode;

        private string _ShortCode;

        /// <summary>
        /// New instances start at 1900-01-01 rather than DateTime.MinValue. Year 0001 lies below
        /// the lower limit of the SQL Server datetime type (1753), so inserting it into the NOT
        /// NULL DateTime column would fail.
        /// </summary>
        private System.DateTime _DateFrom = new DateTime(1900, 01, 01);

        private System.Nullable<decimal> _StepOfPrice;

        private System.Nullable<decimal> _CostStepOfPrice;

        private string _CurrencyStepOfPrice;

        private System.Nullable<decimal> _ComisBirga;

        private System.Nullable<decimal> _ComisBirgaS;

        private System.Nullable<decimal> _ComisBroker;

        private System.Nullable<decimal> _ComisBrokerS;

        private int _ID;

        private System.Nullable<decimal> _Decimals;

        public FavInstr()
        {
        }

        /// <summary>
        /// CanBeNull = false marks the column NOT NULL for LINQ to SQL. The setter does not reject
        /// null itself, so a null value only fails when the change is submitted.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LongCode", CanBeNull = false, DbType = "NVarChar(100) NOT NULL")]
        public string LongCode
        {
            get
            {
                return _LongCode;
            }
            set
            {
                // Assigning the value the property already holds raises no events and does not
                // mark the entity as modified. For example, setting "ABC" over "ABC" does nothing,
                // because string != compares the characters.
                if ((_LongCode != value))
                {
                    // This must be raised before the field changes, because that is the moment the
                    // DataContext keeps the original values. If the field were assigned first, the
                    // captured original would already hold the new value.
                    SendPropertyChanging();
                    _LongCode = value;
                    SendPropertyChanged(StringDecoder.DecodeBase64Text(""));
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ShortCode", CanBeNull = false, DbType = "NVarChar(100) NOT NULL")]
        public string ShortCode
        {
            get
            {
                return _ShortCode;
            }
            set
            {
                if ((_ShortCode != value))
                {
                    SendPropertyChanging();
                    _ShortCode = value;
                    SendPropertyChanged(StringDecoder.DecodeBase64Text("UwBoAG8AcgB0AEMAbwBkAGUA"));
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DateFrom", DbType = "DateTime NOT NULL")]
        public System.DateTime DateFrom
        {
            get
            {
                return _DateFrom;
            }
            set
            {
                if ((_DateFrom != value))
                {
                    SendPropertyChanging();
                    _DateFrom = value;
                    SendPropertyChanged(StringDecoder.DecodeBase64Text("RABhAHQAZQBGAHIAbwBtAA=="));
                }
            }
        }

        /// <summary>
        /// Decimal(18,4) keeps four fractional digits in the database. The nullable type maps a
        /// missing step to NULL.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_StepOfPrice", DbType = "Decimal(18,4)")]
        public System.Nullable<decimal> StepOfPrice
        {
            get
            {
                return _StepOfPrice;
            }
            set
            {
                // The lifted != on decimal? treats null and null as equal, but null and 0 as
                // different, so clearing a value to null does raise the events. Decimal equality
                // also ignores scale: assigning 1.00m over 1.0m counts as no change and raises
                // nothing.
                if ((_StepOfPrice != value))
                {
                    SendPropertyChanging();
                    _StepOfPrice = value;
                    SendPropertyChanged(StringDecoder.DecodeBase64Text("UwB0AGUAcABPAGYAUAByAGkAYwBlAA=="));
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CostStepOfPrice", DbType = "Decimal(18,4)")]
        public System.Nullable<decimal> CostStepOfPrice
        {
            get
            {
                return _CostStepOfPrice;
            }
            set
            {
                if ((_CostStepOfPrice != value))
                {
                    SendPropertyChanging();
                    _CostStepOfPrice = value;
                    SendPropertyChanged(StringDecoder.DecodeBase64Text("QwBvAHMAdABTAHQAZQBwAE8AZgBQAHIAaQBjAGUA"));
                }
            }
        }

        /// <summary>
        /// NVarChar(5) limits the value to five characters in the database. The setter does not
        /// check the length.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CurrencyStepOfPrice", CanBeNull = false, DbType = "NVarChar(5) NOT NULL")]
        public string CurrencyStepOfPrice
        {
            get
            {
                return _CurrencyStepOfPrice;
            }
            set
            {
                if ((_CurrencyStepOfPrice != value))
                {
                    SendPropertyChanging();
                    _CurrencyStepOfPrice = value;
                    SendPropertyChanged(StringDecoder.DecodeBase64Text(""));
                }
            }
        }

        /// <summary>
        /// The four commission properties (ComisBirga, ComisBirgaS, ComisBroker, ComisBrokerS)
        /// follow the same nullable Decimal(18,4) pattern as StepOfPrice.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ComisBirga", DbType = "Decimal(18,4)")]
        public System.Nullable<decimal> ComisBirga
        {
            get
            {
                return _ComisBirga;
            }
            set
            {
                if ((_ComisBirga != value))
                {
                    SendPropertyChanging();
                    _ComisBirga = value;
                    SendPropertyChanged(StringDecoder.DecodeBase64Text(""));
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ComisBirgaS", DbType = "Decimal(18,4)")]
        public System.Nullable<decimal> ComisBirgaS
        {
            get
            {
                return _ComisBirgaS;
            }
            set
            {
                if ((_ComisBirgaS != value))
                {
                    SendPropertyChanging();
                    _ComisBirgaS = value;
                    SendPropertyChanged(StringDecoder.DecodeBase64Text(""));
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ComisBroker", DbType = "Decimal(18,4)")]
        public System.Nullable<decimal> ComisBroker
        {
            get
            {
                return _ComisBroker;
            }
            set
            {
                if ((_ComisBroker != value))
                {
                    SendPropertyChanging();
                    _ComisBroker = value;
                    SendPropertyChanged(StringDecoder.DecodeBase64Text(""));
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ComisBrokerS", DbType = "Decimal(18,4)")]
        public System.Nullable<decimal> ComisBrokerS
        {
            get
            {
                return _ComisBrokerS;
            }
            set
            {
                if ((_ComisBrokerS != value))
                {
                    SendPropertyChanging();
                    _ComisBrokerS = value;
                    SendPropertyChanged(StringDecoder.DecodeBase64Text(""));
                }
            }
        }

        /// <summary>
        /// ID is a database-generated identity and primary key. LINQ to SQL leaves it out of the
        /// INSERT, and because of AutoSync.OnInsert, SubmitChanges writes the new key back into _ID
        /// once the row has been inserted.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ID", AutoSync = global::System.Data.Linq.Mapping.AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID
        {
            get
            {
                return _ID;
            }
            set
            {
                if ((_ID != value))
                {
                    SendPropertyChanging();
                    _ID = value;
                    SendPropertyChanged(StringDecoder.DecodeBase64Text("SQBEAA=="));
                }
            }
        }

        /// <summary>
        /// Decimal(18,0) keeps no fractional digits, so any fraction assigned here is not preserved
        /// once the row is saved.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Decimals", DbType = "Decimal(18,0)")]
        public System.Nullable<decimal> Decimals
        {
            get
            {
                return _Decimals;
            }
            set
            {
                if ((_Decimals != value))
                {
                    SendPropertyChanging();
                    _Decimals = value;
                }
            }
        }

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// PropertyChanging is raised only when at least one handler is attached, and every call
        /// passes the shared arguments object.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Each call creates new event arguments that carry the given property name. Because the
        /// method is virtual, a subclass can change how notifications are sent.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
