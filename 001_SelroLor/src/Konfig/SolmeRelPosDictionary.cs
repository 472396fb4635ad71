/*
 * Groups Position objects into one list per DokumentID so a document's positions can be fetched by
 * key, while GetAll flattens every group back into one sequence. AddRange creates a group the
 * first time a DokumentID appears; Load clears, refills and raises one Reset. ReNewItems replaces
 * positions by ID within their group.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using SelroLor.DAL;

namespace SelroLor.Konfig
{
    public class SolmeRelPosDictionary : Dictionary<Guid, List<Position>>, INotifyCollectionChanged
    {
        public SolmeRelPosDictionary(IEnumerable<Position> pSource)
        {
            AddRange(pSource);
        }

        /// <summary>
        /// The SelectMany runs only when enumerated, so it reflects later changes, and changing the
        /// dictionary or a group while iterating throws.
        /// </summary>
        public IEnumerable<Position> GetAll()
        {
            return Values.SelectMany(pX => pX);
        }

        /// <summary>
        /// No duplicate check: the same position passed twice is stored twice in its group, in
        /// source order.
        /// </summary>
        public void AddRange(IEnumerable<Position> pSource)
        {
            foreach (var vPositon in pSource)
            {
                if (!ContainsKey(vPositon.DokumentID))
                {
                    Add(vPositon.DokumentID, new List<Position>());
                }
                this[vPositon.DokumentID].Add(vPositon);
            }
        }

        public SolmeRelPosDictionary()
        {
        }


        public void Load(IEnumerable<Position> pNewSource)
        {
            Fill(pNewSource);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }


        public void Fill(IEnumerable<Position> pNewSource)
        {
            Clear();
            AddRange(pNewSource);
        }

        /// <summary>
        /// Removing the last position of a document leaves an empty list under its key, so Keys
        /// still contains it; no event is raised.
        /// </summary>
        internal void Remove(Position pPosition)
        {            
            if (Keys.Contains(pPosition.DokumentID))
            {
                this[pPosition.DokumentID].Remove(pPosition);
            }         
        }

        /// <summary>
        /// A match needs the same ID inside the same DokumentID group: a position whose DokumentID
        /// changed from D1 to D2 is added to D2 while its old copy stays under D1.
        /// </summary>
        public SolmeRelPosDictionary ReNewItems(IEnumerable<Position> pNewSource)
        {
            if (pNewSource == null || !pNewSource.Any())
            {
                return this;
            }

            foreach (var vNewItem in pNewSource)
            {
                if (Keys.Contains(vNewItem.DokumentID))
                {
                    var vAllOldItems = this[vNewItem.DokumentID];
                    var vOldItem = vAllOldItems.FirstOrDefault(pX => pX.ID == vNewItem.ID);

                    if (vOldItem != null)
                    {
                        vAllOldItems.Remove(vOldItem);
                    }

                    vAllOldItems.Add(vNewItem);
                }
                else
                {
                    Add(vNewItem.DokumentID, new List<Position>() { vNewItem });
                }
            }

            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            return this;
        }
        public event NotifyCollectionChangedEventHandler CollectionChanged;

    }
}
