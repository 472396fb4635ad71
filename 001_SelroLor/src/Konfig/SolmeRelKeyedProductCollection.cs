/*
 * Holds Produkt objects keyed by ID for lookup through Get, and raises one Reset CollectionChanged
 * event after Load or ReNewItems rather than one per item. Fill and AddRange change the contents
 * without any event, so listeners learn of those changes only through a later Load or ReNewItems.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using SelroLor.DAL;

namespace SelroLor.Konfig
{
    public class SolmeRelKeyedProductCollection : KeyedCollection<Guid, Produkt>, INotifyCollectionChanged
    {
        public SolmeRelKeyedProductCollection()
        {
        }

        public Produkt Get(Guid? pId)
        {
            if (!pId.HasValue)
            {
                return null;
            }
            Produkt value;
            // Dictionary is null until the first item is added when no creation threshold is set,
            // so it is checked before the lookup.
            if (Dictionary == null || !Dictionary.TryGetValue(pId.Value, out value))
                return null;
            return value;
        }

        /// <summary>
        /// Keeps the first Produkt for each ID; later items with the same ID, whether already
        /// stored or earlier in pSource itself, are dropped.
        /// </summary>
        public void AddRange(IEnumerable<Produkt> pSource)
        {
            foreach (var vProduct in pSource)
            {
                if (!Contains(vProduct.ID))
                    Add(vProduct);
            }
        }

        public void Load(IEnumerable<Produkt> pNewSource)
        {
            Fill(pNewSource);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Fill(IEnumerable<Produkt> pNewSource)
        {
            Clear();
            AddRange(pNewSource);
        }

        /// <summary>
        /// Replacing goes through Remove and Add, so each renewed product ends up after all
        /// untouched ones; the single Reset comes only after the whole loop.
        /// </summary>
        public void ReNewItems(IEnumerable<Produkt> pNewSource)
        {
            if (pNewSource == null || !pNewSource.Any())
            {
                return;
            }

            foreach (var vNewItem in pNewSource)
            {
                if (Contains(vNewItem.ID))
                {
                    Remove(vNewItem.ID);
                }
                Add(vNewItem);
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// The key is read when an item is added; changing a product's ID afterwards leaves it
        /// stored under the old key.
        /// </summary>
        protected override Guid GetKeyForItem(Produkt item)
        {
            return item.ID;
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
