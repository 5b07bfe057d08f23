/*
 * Wraps a collection so that each element carries a state: loaded items start as Original, become
 * Updated when they raise PropertyChanged, new items are Inserted, and removed saved items are
 * kept as Deleted rather than dropped. The collection view (Count, Contains, enumeration) hides
 * Deleted wrappers, while GetInserted, GetUpdated and GetDeleted let a saver write only the
 * changes. Every add, remove, clear and item property change sets IsDirty.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Collections.Generic;
using System;
using System.Linq;
using MoneyTracker.Models;

namespace MoneyTracker.Infrastructure
{
    /// <summary>
    /// Track Changed Items to Update Once to Database.
    /// </summary>
    public class ChangeSet<T> : ICollection<T>, INotifyCollectionChanged, INotifyPropertyChanged where T : class, INotifyPropertyChanged
    {
        /// <summary>
        /// Wrappers are compared by reference, so adding the same object twice creates two entries.
        /// </summary>
        private HashSet<ChangeSetItem> _set = new HashSet<ChangeSetItem>();

        #region Ctor.
        /// <summary>
        /// Originals are subscribed to and recorded without raising collection events, so IsDirty
        /// starts false.
        /// </summary>
        public ChangeSet(IEnumerable<T> originals)
        {
            // create set
            foreach (var org in originals)
            {
                RegisterToChanges(org);

                _set.Add(new ChangeSetItem()
                {
                    Object = org,
                    State = ChangeSetItemState.Original
                });
            }
        }
        #endregion

        #region Save Func.
        /// <summary>
        /// Each getter returns a snapshot list, so later changes to the set do not alter a result
        /// already taken.
        /// </summary>
        public IEnumerable<T> GetDeleted()
        {
            return _set.Where(csi => csi.State == ChangeSetItemState.Deleted).Select(csi=>csi.Object).ToList();
        }

        public IEnumerable<T> GetInserted()
        {
            return _set.Where(csi => csi.State == ChangeSetItemState.Inserted).Select(csi => csi.Object).ToList();
        }

        public IEnumerable<T> GetUpdated()
        {
            return _set.Where(csi => csi.State == ChangeSetItemState.Updated).Select(csi => csi.Object).ToList();
        }
        private bool _isDirty = false;
        /// <summary>
        /// Nothing here sets it back to false; the setter is the only way to clear it, for example
        /// after saving.
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value;OnPropertyChanged("IsDirty"); }
        }
        #endregion

        #region Collection Specific
        public void Add(T item)
        {
            _set.Add(new ChangeSetItem() { Object = item,
                State = ChangeSetItemState.Inserted });
            RegisterToChanges(item);
            OnCollectionChanged(NotifyCollectionChangedAction.Add);
        }
        /// <summary>
        /// if Child Property Changed, make us marked dirty.
        /// </summary>
        /// <param name="item"></param>
        private void RegisterToChanges(T item)
        {
            item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
        }
        private void UnRegisterToChanges(T item)
        {
            // Removal with a new delegate works because delegates match on target and method.
            item.PropertyChanged -= new PropertyChangedEventHandler(item_PropertyChanged);
        }
        void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = sender as T;
            if (item != null)
            {
                var find = _set.Where(o=>o.Object==item).FirstOrDefault();

                // Only Original moves to Updated; an Inserted item that changes stays Inserted, so
                // it is still written as an insert.
                if (find.State == ChangeSetItemState.Original)
                    find.State = ChangeSetItemState.Updated;
            }

            // Set even when the sender is not a T.
            IsDirty = true;
        }

        
        /// <summary>
        /// Clear marks every saved wrapper Deleted, so Count becomes zero while GetDeleted reports
        /// them; Inserted ones never reached the database and are dropped.
        /// </summary>
        public void Clear()
        {
            foreach (var item in _set)
            {
                if (item.State != ChangeSetItemState.Inserted)
                    item.State = ChangeSetItemState.Deleted;
                UnRegisterToChanges(item.Object);
            }
            _set.RemoveWhere(i => i.State == ChangeSetItemState.Inserted);
            OnCollectionChanged(NotifyCollectionChangedAction.Reset);
        }

        public bool Contains(T item)
        {
            // Matching uses Equals on the stored object, so an equal copy counts as contained.
            return _set.Where(i=>i.State != ChangeSetItemState.Deleted && i.Object.Equals(item)).Any();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            // Walks the non-deleted items in enumeration order; the array must have room for Count
            // items from arrayIndex.
            foreach (var item in this)
                array[arrayIndex++] = item;
        }

        public int Count
        {
            // Example: three originals, one removed and one added give Count 3, with one entry in
            // GetDeleted and one in GetInserted.
            get { return _set.Where(i => i.State != ChangeSetItemState.Deleted).Count(); }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Matching uses the item's Equals, so two equal objects count as the same entry; a
        /// Deleted entry is not matched again.
        /// </summary>
        public bool Remove(T item)
        {
            var obj = _set.Where(i => i.State != ChangeSetItemState.Deleted && i.Object.Equals(item)).FirstOrDefault();
            if (obj != null)
            {
                UnRegisterToChanges(item);
                
                // An Inserted item never reached storage, so it is dropped outright; a saved one
                // is kept as Deleted for GetDeleted.
                if (obj.State == ChangeSetItemState.Inserted)
                    _set.Remove(obj);
                else
                    obj.State = ChangeSetItemState.Deleted;
                OnCollectionChanged(NotifyCollectionChangedAction.Remove);
                
                return true;
            }
            return false;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new ChangeSetEnumerator(_set);
        }
        /// <summary>
        /// Enumerates by position over the non-deleted wrappers, recomputing that filtered view on
        /// every MoveNext and Current, so each step costs time in proportion to the set's size.
        /// </summary>
        private class ChangeSetEnumerator : IEnumerator<T>
        {
            private HashSet<ChangeSetItem> _set;
            public ChangeSetEnumerator(HashSet<ChangeSetItem> set)
            {
                _set = set;
                index = -1;
            }
            #region IEnum Extra.
            private int index = -1;
            public T Current
            {
                // The index starts at -1, so Current is valid only after MoveNext has returned
                // true.
                get { return _set.Where(i => i.State != ChangeSetItemState.Deleted).ToList()[index].Object; }
            }
            public void Dispose() { }
            public bool MoveNext()
            {
                var next = index + 1;
                if (_set.Where(i => i.State != ChangeSetItemState.Deleted).Count() > next)
                {
                    index++;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            public void Reset()
            {
                index = -1;
            }
            #endregion

            #region Non-Generic Version
            object System.Collections.IEnumerator.Current
            {
                get { return _set.Where(i => i.State != ChangeSetItemState.Deleted).ToList()[index].Object; }
            }
            #endregion
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new ChangeSetEnumerator(_set);
        }
        #endregion

        #region Common Impl
        /// <summary>
        /// State changes happen in place on the wrapper without rehashing, since it is hashed by
        /// reference.
        /// </summary>
        private class ChangeSetItem
        {
            public ChangeSetItemState State { get; set; }
            public T Object { get; set; }
        }
        private enum ChangeSetItemState
        {
            Original = 0,
            Updated = 1,
            Deleted = 2,
            Inserted = 3
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected void OnCollectionChanged(NotifyCollectionChangedAction action)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

            // Set on every collection change, even when no one listens.
            IsDirty = true;
        }
        #endregion

        #region INotifyPropertyChanged Members
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
