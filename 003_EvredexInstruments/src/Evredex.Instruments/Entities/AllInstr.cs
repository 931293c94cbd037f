/*
 * Maps the AllInstr table for LINQ to SQL, each row pairing a long and a short code of up to 100
 * characters, both NOT NULL, under an identity key the database assigns and AutoSync reads back
 * after insert. Storage binds the columns to the private fields, so loading rows bypasses the
 * setters.
 */
using System;

namespace Evredex.Instruments.Entities
{
    /// <summary>
    /// Класс описывает таблицу AllInstr: список всех инструментов
    /// </summary>
    [System.Data.Linq.Mapping.TableAttribute()]
    [global::System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    public class AllInstr
    {
        private int _ID;

        private string _LongCode;

        private string _ShortCode;

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ID", AutoSync = global::System.Data.Linq.Mapping.AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LongCode", CanBeNull = false, DbType = "NVarChar(100) NOT NULL")]
        public string LongCode
        {
            get { return _LongCode; }
            set { _LongCode = value; }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ShortCode", CanBeNull = false, DbType = "NVarChar(100) NOT NULL")]
        public string ShortCode
        {
            get { return _ShortCode; }
            set { _ShortCode = value; }
        }
    }
}
