/*
 * Declares the query contract for FavInstr records: lookups by long or short code, an
 * asterisk-pattern scan, and the latest record dated before a given time.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;

using Evredex.Instruments;
using Evredex.Instruments.Entities;

namespace Contracts
{
    internal interface IFavoriteInstrumentQueries : IRepository<FavInstr>
    {
        IEnumerable<FavInstr> Query(string id);
        IEnumerable<FavInstr> QueryFuzzy();
        FavInstr QueryFirst(string id, DateTime dateTime);
        T QueryFirst<T>(string id, DateTime dateTime, Func<FavInstr, T> selector);
        bool DatabaseExists();
    }
}
