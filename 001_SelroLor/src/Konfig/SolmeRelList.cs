/*
 * Wraps List<T> with a CollectionChanged event that fires one Reset after Load, UnionItems,
 * DeleteRange and ReNewItems, or on RaiseCollectionChanged. Membership tests use T's Equals, so
 * what counts as the same item depends on the element type. Fill and changes made through the
 * inherited List methods raise nothing.
 */
using SelroLor.DAL;
using System.Collections.Specialized;
using System.Collections.Generic;
using System;
using System.Linq;

namespace SelroLor.Konfig
{
    public class SolmeRelList<T> : List<T>, INotifyCollectionChanged
    {
        public SolmeRelList(IEnumerable<T> pSource)
        {
            AddRange(pSource);
        }

        public SolmeRelList()
        {
        }

        public void Load(IEnumerable<T> pNewSource)
        {
            Fill(pNewSource);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Fill(IEnumerable<T> pNewSource)
        {
            Clear();
            AddRange(pNewSource);
        }

        /// <summary>
        /// Adds only items not equal to one already in the list, including items added earlier from
        /// pSource, and returns this same list rather than a new one.
        /// </summary>
        public IEnumerable<T> UnionItems(IEnumerable<T> pNewSource)
        {
            foreach (var vProd in pNewSource)
            {
                if (!Contains(vProd))
                {
                    Add(vProd);
                }
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            return this;
        }

        /// <summary>
        /// Remove drops only the first equal occurrence per element and ignores missing ones; the
        /// Reset fires even if nothing changed.
        /// </summary>
        public void DeleteRange(IEnumerable<T> pNewSource)
        {
            foreach (var vElement in pNewSource)
            {
                Remove(vElement);
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }


        public IEnumerable<T> ReNewItems(IEnumerable<T> pNewSource)
        {
            if (pNewSource == null || !pNewSource.Any())
                return this;

            foreach (var vNewItem in pNewSource)
            {
                var vOldItem = this.FirstOrDefault(pX => pX.Equals(vNewItem));

                if (vOldItem != null)
                {
                    this.Remove(vOldItem);
                    this.Add(vNewItem);
                }
                else
                {
                    this.Add(vNewItem);
                }
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            return this;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Lets callers that edited the list through Add, Remove, Sort or other inherited methods
        /// notify listeners afterwards.
        /// </summary>
        public void RaiseCollectionChanged()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
