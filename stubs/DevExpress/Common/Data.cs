// Stand-in for DevExpress: DevExpress.Data (display-name provider of report data sources) and
// DevExpress.Data.Filtering (filter criteria the grid applies to its rows: the In operator the
// program builds, and the filter strings it assigns, e.g. "[IstLieferant] = True").
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace DevExpress.Data
{
    /// <summary>Names a data source and its fields for display.</summary>
    public interface IDisplayNameProvider
    {
        string GetDataSourceDisplayName();
        string GetFieldDisplayName(string[] fieldAccessors);
    }
}

namespace DevExpress.Data.Filtering
{
    /// <summary>A filter condition evaluated against one row.</summary>
    public abstract class CriteriaOperator
    {
        internal abstract object Evaluate(object row);

        /// <summary>The property the condition tests, when it tests exactly one.</summary>
        internal virtual string PropertyName => null;

        internal bool Fit(object row) => Evaluate(row) is bool b && b;

        /// <summary>Reads a property path ("Order.PurchaseDate") from a row.</summary>
        internal static object GetValue(object row, string path)
        {
            foreach (var part in path.Split('.'))
            {
                if (row == null) return null;
                var prop = TypeDescriptor.GetProperties(row)[part];
                if (prop == null) return null;
                row = prop.GetValue(row);
            }
            return row;
        }

        /// <summary>Compares two values, converting the second to the first's kind; null sorts first.</summary>
        internal static int Compare(object a, object b)
        {
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if (a is DateTime da && b is DateTime db) return da.CompareTo(db);
            if (IsNumber(a) && IsNumber(b))
                return Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
            if (a is bool ba && b is bool bb) return ba.CompareTo(bb);
            return string.Compare(Convert.ToString(a, CultureInfo.InvariantCulture),
                Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsNumber(object o) => o is IConvertible && !(o is string || o is bool || o is DateTime || o is char || o is Enum);

        /// <summary>Parses the grid's filter language: [Field] op value, joined by And/Or/Not and parentheses.</summary>
        internal static CriteriaOperator Parse(string text) =>
            string.IsNullOrWhiteSpace(text) ? null : new CriteriaParser(text).ParseAll();
    }

    /// <summary>True when the property's value is one of the operands.</summary>
    public class InOperator : CriteriaOperator
    {
        private readonly string _propertyName;

        public InOperator(string propertyName, IEnumerable values)
        {
            _propertyName = propertyName;
            Operands = values == null ? new List<object>() : values.Cast<object>().ToList();
        }

        public List<object> Operands { get; }

        internal override string PropertyName => _propertyName;

        internal override object Evaluate(object row)
        {
            var value = GetValue(row, _propertyName);
            return Operands.Any(o => Compare(value, o) == 0);
        }
    }

    internal sealed class PropertyOperand : CriteriaOperator
    {
        public string Name;
        internal override string PropertyName => Name;
        internal override object Evaluate(object row) => GetValue(row, Name);
    }

    internal sealed class ValueOperand : CriteriaOperator
    {
        public object Value;
        internal override object Evaluate(object row) => Value;
    }

    internal sealed class BinaryCriteria : CriteriaOperator
    {
        public string Op;
        public CriteriaOperator Left, Right;

        internal override string PropertyName =>
            Op == "and" || Op == "or" ? (Left.PropertyName == Right.PropertyName ? Left.PropertyName : null)
            : Left.PropertyName ?? Right.PropertyName;

        internal override object Evaluate(object row)
        {
            if (Op == "and") return Left.Fit(row) && Right.Fit(row);
            if (Op == "or") return Left.Fit(row) || Right.Fit(row);
            var a = Left.Evaluate(row);
            var b = Right.Evaluate(row);
            if (Op == "=") return Compare(a, b) == 0;
            if (Op == "<>") return Compare(a, b) != 0;
            if (a == null || b == null) return false;
            int c = Compare(a, b);
            switch (Op)
            {
                case "<": return c < 0;
                case "<=": return c <= 0;
                case ">": return c > 0;
                default: return c >= 0;
            }
        }
    }

    internal sealed class NotCriteria : CriteriaOperator
    {
        public CriteriaOperator Operand;
        internal override string PropertyName => Operand.PropertyName;
        internal override object Evaluate(object row) => !Operand.Fit(row);
    }

    internal sealed class CriteriaParser
    {
        private readonly string _text;
        private int _pos;

        public CriteriaParser(string text) { _text = text; }

        public CriteriaOperator ParseAll()
        {
            var result = ParseOr();
            SkipBlanks();
            if (_pos < _text.Length) throw Error();
            return result;
        }

        private CriteriaOperator ParseOr()
        {
            var left = ParseAnd();
            while (TakeWord("or") || Take("||")) left = new BinaryCriteria { Op = "or", Left = left, Right = ParseAnd() };
            return left;
        }

        private CriteriaOperator ParseAnd()
        {
            var left = ParseNot();
            while (TakeWord("and") || Take("&&")) left = new BinaryCriteria { Op = "and", Left = left, Right = ParseNot() };
            return left;
        }

        private CriteriaOperator ParseNot()
        {
            if (TakeWord("not") || Take("!")) return new NotCriteria { Operand = ParseNot() };
            if (Take("("))
            {
                var inner = ParseOr();
                if (!Take(")")) throw Error();
                return inner;
            }
            var left = ParseOperand();
            foreach (var op in new[] { "<>", "!=", "<=", ">=", "==", "=", "<", ">" })
            {
                if (Take(op))
                {
                    var name = op == "!=" ? "<>" : op == "==" ? "=" : op;
                    return new BinaryCriteria { Op = name, Left = left, Right = ParseOperand() };
                }
            }
            return left;
        }

        private CriteriaOperator ParseOperand()
        {
            SkipBlanks();
            if (_pos >= _text.Length) throw Error();
            char c = _text[_pos];
            if (c == '[') return new PropertyOperand { Name = ReadUntil(']') };
            if (c == '#') return new ValueOperand { Value = DateTime.Parse(ReadUntil('#'), CultureInfo.InvariantCulture) };
            if (c == '?') { _pos++; return new ValueOperand(); }
            if (c == '\'')
            {
                var sb = new System.Text.StringBuilder();
                _pos++;
                while (_pos < _text.Length)
                {
                    if (_text[_pos] == '\'')
                    {
                        if (_pos + 1 < _text.Length && _text[_pos + 1] == '\'') { sb.Append('\''); _pos += 2; continue; }
                        _pos++;
                        return new ValueOperand { Value = sb.ToString() };
                    }
                    sb.Append(_text[_pos++]);
                }
                throw Error();
            }
            int start = _pos;
            while (_pos < _text.Length && (char.IsLetterOrDigit(_text[_pos]) || _text[_pos] == '.' || _text[_pos] == '-' || _text[_pos] == '_')) _pos++;
            var word = _text.Substring(start, _pos - start);
            if (word.Length == 0) throw Error();
            if (word.Equals("true", StringComparison.OrdinalIgnoreCase)) return new ValueOperand { Value = true };
            if (word.Equals("false", StringComparison.OrdinalIgnoreCase)) return new ValueOperand { Value = false };
            if (word.Equals("null", StringComparison.OrdinalIgnoreCase)) return new ValueOperand();
            if (decimal.TryParse(word, NumberStyles.Number, CultureInfo.InvariantCulture, out var number)) return new ValueOperand { Value = number };
            return new PropertyOperand { Name = word };
        }

        private string ReadUntil(char end)
        {
            int close = _text.IndexOf(end, _pos + 1);
            if (close < 0) throw Error();
            var s = _text.Substring(_pos + 1, close - _pos - 1);
            _pos = close + 1;
            return s;
        }

        private void SkipBlanks() { while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos])) _pos++; }

        private bool Take(string symbol)
        {
            SkipBlanks();
            if (string.CompareOrdinal(_text, _pos, symbol, 0, symbol.Length) != 0) return false;
            _pos += symbol.Length;
            return true;
        }

        private bool TakeWord(string word)
        {
            SkipBlanks();
            int end = _pos + word.Length;
            if (end > _text.Length || string.Compare(_text, _pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            if (end < _text.Length && char.IsLetterOrDigit(_text[end])) return false;
            _pos = end;
            return true;
        }

        private FormatException Error() => new FormatException("Invalid filter criteria at position " + _pos + ": " + _text);
    }
}
