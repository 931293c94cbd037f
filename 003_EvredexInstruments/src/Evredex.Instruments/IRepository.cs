using System;
using System.Linq;
namespace Evredex.Instruments
{
    /// <summary>
    /// Generic type repository
    /// </summary>
    internal interface IRepository<T> : IDisposable where T : class
    {
        /// <summary>
        /// Generic type repository query.
        /// </summary>
        IQueryable<T> Query();
        /// <summary>
        /// Create or add a new item
        /// </summary>
        T AddNewItem();
        void AddItem(T item);
        void MarkForDeletion(T item);
        void SaveAll();
    }
}
