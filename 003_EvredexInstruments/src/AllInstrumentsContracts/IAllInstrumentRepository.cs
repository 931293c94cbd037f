/*
 * Declares a repository contract for AllInstr records that can also report whether its database
 * exists.
 */
using System.Data.Linq;

using Evredex.Instruments;
using Evredex.Instruments.Entities;

namespace AllInstrumentsContracts
{
    internal interface IAllInstrumentRepository : IRepository<AllInstr>
    {
        bool DatabaseExists();
    }
}
