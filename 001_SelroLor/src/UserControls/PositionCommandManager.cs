using System;
using System.Collections.Generic;
using System.Linq;
using SelroLor.DAL;

namespace SelroLor.UserControls
{
    /// <summary>
    /// Undo and redo of position edits in the document screen. Queue keeps a copy of a position's
    /// values before it is changed; Undo puts the last copy back on that position (found by ID in
    /// the document's positions) and keeps the undone values for Redo. A new Queue clears Redo.
    /// </summary>
    public class PositionCommandManager
    {
        private readonly Stack<Position> _undo = new Stack<Position>();
        private readonly Stack<Position> _redo = new Stack<Position>();

        public bool CanUndo => _undo.Count > 0;

        public bool CanRedo => _redo.Count > 0;

        public void Queue(Position pPosition)
        {
            if (pPosition == null)
            {
                return;
            }

            _undo.Push(CopyValues(pPosition, new Position()));
            _redo.Clear();
        }

        /// <summary>
        /// Returns the position that was set back, or null when there is nothing to undo or the
        /// position is no longer among pPositions.
        /// </summary>
        public Position Undo(IEnumerable<Position> pPositions) => Apply(_undo, _redo, pPositions);

        public Position Redo(IEnumerable<Position> pPositions) => Apply(_redo, _undo, pPositions);

        public void Clear()
        {
            _undo.Clear();
            _redo.Clear();
        }

        private static Position Apply(Stack<Position> pFrom, Stack<Position> pTo, IEnumerable<Position> pPositions)
        {
            if (pFrom.Count == 0 || pPositions == null)
            {
                return null;
            }

            var vValues = pFrom.Pop();
            var vPosition = pPositions.FirstOrDefault(pX => pX.ID == vValues.ID);
            if (vPosition == null)
            {
                return null;
            }

            pTo.Push(CopyValues(vPosition, new Position()));
            return CopyValues(vValues, vPosition);
        }

        /// <summary>
        /// Copies the stored columns and computed prices (values and strings), not the navigation
        /// properties.
        /// </summary>
        private static Position CopyValues(Position pFrom, Position pTo)
        {
            foreach (var vProperty in typeof(Position).GetProperties())
            {
                var vType = Nullable.GetUnderlyingType(vProperty.PropertyType) ?? vProperty.PropertyType;
                if (vProperty.CanRead && vProperty.CanWrite && (vType.IsValueType || vType == typeof(string)))
                {
                    vProperty.SetValue(pTo, vProperty.GetValue(pFrom));
                }
            }

            return pTo;
        }
    }
}
