/*
 * Keeps Kunde objects keyed by their ID so a customer can be found without a scan, and tells
 * listeners about bulk changes with one Reset event. AddRange skips IDs already present, Fill
 * clears and refills without notifying, and Load is Fill followed by one Reset. ReNewItems swaps
 * in items with matching IDs and appends unknown ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using SelroLor.DAL;

namespace SelroLor.Konfig
{
    public class SolmeRelKeyedKundeCollection : KeyedCollection<Guid, Kunde>, INotifyCollectionChanged
    {
        public SolmeRelKeyedKundeCollection()
        {
        }

        /// <summary>
        /// Answers null for a null ID or an unknown ID instead of throwing as the indexer would.
        /// </summary>
        public Kunde Get(Guid? pId)
        {
            if (!pId.HasValue)
            {
                return null;
            }
            Kunde value;
            // Dictionary is null until the first item is added when no creation threshold is set,
            // so an empty collection has nothing to look up.
            if (Dictionary == null)
            {
                return null;
            }
            Dictionary.TryGetValue(pId.Value, out value);
            return value;
        }

        /// <summary>
        /// An ID repeated inside pSource is also skipped, because Contains already sees the first
        /// copy; no event is raised here.
        /// </summary>
        public void AddRange(IEnumerable<Kunde> pSource)
        {
            foreach (var vDefaults in pSource)
            {
                if (!Contains(vDefaults.ID))
                {
                    Add(vDefaults);
                }
            }
        }

        public void Load(IEnumerable<Kunde> pNewSource)
        {
            Fill(pNewSource);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Fill(IEnumerable<Kunde> pNewSource)
        {
            Clear();
            AddRange(pNewSource);
        }

        /// <summary>
        /// Null or empty input returns without an event. A matched item is removed and re-added, so
        /// it moves to the end: renewing B in [A, B, C] gives [A, C, B].
        /// </summary>
        public void ReNewItems(IEnumerable<Kunde> pNewSource)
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

        protected override Guid GetKeyForItem(Kunde item)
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
