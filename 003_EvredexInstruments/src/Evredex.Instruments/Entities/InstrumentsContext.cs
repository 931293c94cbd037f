/*
 * InstrumentsContext is a LINQ to SQL DataContext for the instrument tables. By default all
 * instances share one attribute-based mapping source, so the attribute metadata is read once and
 * reused. The constructors accept either a connection string or an open IDbConnection, and two of
 * them take a custom mapping source instead of the default. Its properties return the AllInstr and
 * FavInstr tables through GetTable, and each table is exposed under two names.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Evredex.Instruments.Linq
{
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;


    public class InstrumentsContext : System.Data.Linq.DataContext
    {

        /// <summary>
        /// The field is static so that every context created without an explicit mapping source
        /// reuses the same mapping model.
        /// </summary>
        private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();


        public InstrumentsContext(string connection) :
            base(connection, mappingSource)
        {
        }

        public InstrumentsContext(System.Data.IDbConnection connection) :
            base(connection, mappingSource)
        {
        }

        /// <summary>
        /// Here the mappingSource parameter hides the static field, so the caller's mapping source
        /// is passed to the base class.
        /// </summary>
        public InstrumentsContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
            base(connection, mappingSource)
        {
        }

        public InstrumentsContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
            base(connection, mappingSource)
        {
        }

        public System.Data.Linq.Table<Evredex.Instruments.Entities.AllInstr> AllInstr
        {
            get
            {
                return this.GetTable<Evredex.Instruments.Entities.AllInstr>();
            }
        }

        /// <summary>
        /// Instr and FavInstrData both return the FavInstr table, and AllInstr and AllInstrData
        /// both return the AllInstr table. On one context, each pair refers to the same table.
        /// </summary>
        public System.Data.Linq.Table<Evredex.Instruments.Entities.FavInstr> Instr
        {
            get
            {
                return this.GetTable<Evredex.Instruments.Entities.FavInstr>();
            }
        }

        public System.Data.Linq.Table<Evredex.Instruments.Entities.FavInstr> FavInstrData
        {
            get
            {
                return this.GetTable<Evredex.Instruments.Entities.FavInstr>();
            }
        }

        public System.Data.Linq.Table<Evredex.Instruments.Entities.AllInstr> AllInstrData
        {
            get
            {
                return this.GetTable<Evredex.Instruments.Entities.AllInstr>();
            }
        }
    }
}
