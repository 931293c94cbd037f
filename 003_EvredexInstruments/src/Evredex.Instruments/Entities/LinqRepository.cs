/*
 * LinqRepository is a generic repository base over a LINQ to SQL DataContext, and it owns the
 * context it creates. The constructor creates TDataContext through reflection and caches the Table
 * for TEntity. The add and delete methods only queue changes on that table; nothing reaches the
 * database until SaveAll calls SubmitChanges inside a TransactionScope. Dispose releases the
 * context, after which the repository can no longer be used.
 */
using System;
using System.Linq;
using System.Data.Linq;
using System.Transactions;

namespace Evredex.Instruments.Linq
{
    /// <summary>
    /// Класс обобщенного репозитория для классов datacontext LINQ
    /// </summary>
    internal abstract class LinqRepository<TEntity, TDataContext> : IRepository<TEntity>, IDisposable where TEntity : class
                                                                            where TDataContext : System.Data.Linq.DataContext
    {

        private System.Data.Linq.Table<TEntity> table;
        protected TDataContext context;

        public LinqRepository(string connectionString)
        {
            // Reflection selects the TDataContext constructor that takes one string. A context
            // type without such a constructor causes a MissingMethodException to be thrown here.
            context = (TDataContext)Activator.CreateInstance(typeof(TDataContext), connectionString);
            table = context.GetTable<TEntity>();
        }

        #region IRepository<TEntity> Members

        /// <summary>
        /// Запрос к таблице
        /// </summary>
        public IQueryable<TEntity> Query()
        {
            return table;
        }

        public TEntity AddNewItem()
        {
            // TEntity needs a public parameterless constructor. The new item is queued for
            // insertion straight away, so it is saved on the next SaveAll unless it is removed
            // first.
            TEntity item = Activator.CreateInstance<TEntity>();
            table.InsertOnSubmit(item);
            return item;
        }

        public void AddItem(TEntity item)
        {
            table.InsertOnSubmit(item);
        }

        public void MarkForDeletion(TEntity item)
        {
            table.DeleteOnSubmit(item);
        }

        public virtual void SaveAll()
        {
            // If SubmitChanges throws, Complete is never reached, and disposing the scope rolls
            // back any statements already sent in that submit.
            using (TransactionScope ts = new TransactionScope())
            {
                context.SubmitChanges();
                ts.Complete();
            }
        }

        #endregion

        #region IDisposable Members

        public virtual void Dispose()
        {
            context.Dispose();
        }

        #endregion
    }
}
