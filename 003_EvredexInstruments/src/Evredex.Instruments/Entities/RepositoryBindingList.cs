using System.ComponentModel;
namespace Evredex.Instruments
{
    internal class RepositoryBindingList<T> : BindingList<T> where T : class
    {
        #region Инициализация и описание полей класса
        IRepository<T> repository; // ссылка на репозиторий, к которому "привязан" данный список
        bool track_list_changes; // флаг разрешения/запрещения отслеживания изменений
        #endregion
        #region Конструктор класса
        public RepositoryBindingList(IRepository<T> repository)
        {
            this.repository = repository;
        // при создании репозитория отслеживание изменений запрещено
            track_list_changes = false;
            // заполняем список блокирования
            foreach (T item in repository.Query())
            {
                this.Add(item);
            }
            // после создания репозитория отслеживание разрешено
            track_list_changes = true;
        }
        #endregion
        #region Протоколирование
        /// <summary>
        /// добавление новой записи базы данных в список, которая будет филлизирована
        /// соответсвенно порядку следования методов Add- в объекте
        /// </summary>
        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            if (track_list_changes)
            {
                e.NewObject = repository.AddNewItem();
            }
            base.OnAddingNew(e);
        }
        /// <summary>
        /// в результате будет вставлен объект, который был заполненен,
        /// будет добавлен в репозиторий
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            if (track_list_changes)
            {
                repository.AddItem(item);
            }
            base.InsertItem(index, item);
        }
        /// <summary>
        /// в результате в репозитории будет отмечена запись на удаление,
        /// но удалится только после SubmitChange
        /// </summary>
        protected override void RemoveItem(int index)
        {
            if (track_list_changes)
            {
                //mark the item in the data store for deletion
                repository.MarkForDeletion(this[index]);
            }
            base.RemoveItem(index);
        }
        #endregion
    }
}
