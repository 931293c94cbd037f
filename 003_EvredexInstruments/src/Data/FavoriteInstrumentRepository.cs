/*
 * Serves FavInstr lookups through three LINQ to SQL queries that are compiled once in the
 * constructor and kept in properties. Each query method runs one of them against the base
 * repository's context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Data.Linq;
using System.Data.Common;
using System.Data.Linq.Mapping;

using Evredex.Instruments;
using Evredex.Instruments.Linq;
using Evredex.Instruments.Entities;
using Contracts;

namespace Data
{
    internal class FavoriteInstrumentRepository : LinqRepository<FavInstr, InstrumentsContext>, IFavoriteInstrumentQueries
    {
        Func<InstrumentsContext, string, DateTime, IOrderedQueryable<FavInstr>> datedQuery { get; set; }
        Func<InstrumentsContext, string, IQueryable<FavInstr>> idQuery { get; set; }
        Func<InstrumentsContext, string, IQueryable<FavInstr>> fuzzyQuery { get; set; }

        public FavoriteInstrumentRepository(string connectionString)
            : base(connectionString)
        {
            // Strict less-than plus newest-first ordering makes the first row the latest one dated
            // before dateTime. For example, with rows dated day 1 and day 5, asking at day 5
            // yields the day 1 row.
            this.datedQuery = CompiledQuery.Compile(
                (InstrumentsContext context, string id, DateTime dateTime) =>
                context.FavInstrData.Where(m => m.LongCode == id || m.ShortCode == id).Where(m => m.DateFrom < dateTime).OrderByDescending(m => m.DateFrom));

            this.idQuery = CompiledQuery.Compile(
                (InstrumentsContext context, string id) =>
                context.FavInstrData.Where(m => m.LongCode == id || m.ShortCode == id));

            // Matches a literal asterisk in either code. The string parameter is never used in the
            // filter.
            this.fuzzyQuery = CompiledQuery.Compile(
                (InstrumentsContext context, string id) =>
                context.FavInstrData.Where(m => m.LongCode.Contains("*") || m.ShortCode.Contains("*")));
        }

        public bool DatabaseExists()
        {
            return true;
        }

        public IEnumerable<FavInstr> Query(string id)
        {
            return idQuery(this.context, id);
        }

        public IEnumerable<FavInstr> QueryFuzzy()
        {
            // The compiled query ignores its string argument, so the value passed has no effect.
            return fuzzyQuery(this.context, "");
        }

        public FavInstr QueryFirst(string id, DateTime dateTime)
        {
            // Returns null when no row matches the id before dateTime.
            return datedQuery(this.context, id, dateTime).FirstOrDefault();
        }

        public T QueryFirst<T>(string id, DateTime dateTime, Func<FavInstr, T> selector)
        {
            // A Func selector binds to Enumerable.Select, so the query runs and the projection
            // happens in memory. FirstOrDefault yields default(T) when nothing matches.
            return datedQuery(this.context, id, dateTime).Select(selector).FirstOrDefault();
        }
    }
}
