// Stand-in for DevExpress: the criteria language, evaluated over a data row, for the expressions
// of a report's expression bindings and the grid's filter strings. It knows what the program
// writes: fields ([Name], [Dokument.Datum], [Parameters.Kopfzeile]), literals ('text', 9.75, True,
// #2024-03-02#, ?), comparison, logic and arithmetic operators, Iif, IsNullOrEmpty and the group
// aggregates sumSum/sumCount/sumAvg/sumMin/sumMax. A field is looked up on the current row first,
// then on the rows of the reports around it. Values are formatted here too, for the reports, the
// grid and its exports alike.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.Data.Filtering
{
    /// <summary>The data row a band prints (or a grid filters), the rows its aggregates run over, and the outer row.</summary>
    internal sealed class RowScope
    {
        public RowScope(object pRow, IList<object> pRows, RowScope pParent, ParameterCollection pParameters)
        {
            Row = pRow;
            Rows = pRows;
            Parent = pParent;
            Parameters = pParameters;
        }

        public object Row { get; }
        public IList<object> Rows { get; }
        public RowScope Parent { get; }
        public ParameterCollection Parameters { get; }

        public object GetField(string pPath)
        {
            if (pPath.StartsWith("Parameters.", StringComparison.Ordinal))
                return Parameters?[pPath.Substring("Parameters.".Length)]?.Value;
            for (var vScope = this; vScope != null; vScope = vScope.Parent)
            {
                if (TryGetPath(vScope.Row, pPath, out var vValue))
                    return vValue;
            }
            return null;
        }

        /// <summary>The value at a dotted property path of a row; null where the path leads nowhere.</summary>
        internal static object GetValue(object pRow, string pPath)
        {
            return TryGetPath(pRow, pPath, out var vValue) ? vValue : null;
        }

        /// <summary>Follows a dotted property path; false when the row has no property of the first name.</summary>
        internal static bool TryGetPath(object pRow, string pPath, out object pValue)
        {
            pValue = null;
            if (pRow == null)
                return false;
            var vParts = pPath.Split('.');
            object vCurrent = pRow;
            for (var vI = 0; vI < vParts.Length; vI++)
            {
                if (vCurrent == null)
                    return true;
                var vProperty = TypeDescriptor.GetProperties(vCurrent).Find(vParts[vI], true);
                if (vProperty == null)
                {
                    if (vI == 0)
                        return false;
                    return true;
                }
                vCurrent = vProperty.GetValue(vCurrent);
            }
            pValue = vCurrent is DBNull ? null : vCurrent;
            return true;
        }
    }

    internal static class CriteriaEvaluator
    {
        /// <summary>The value of "?": a binding leaves the property as it is; compared, it is null.</summary>
        public static readonly object Unset = new object();

        private static readonly Dictionary<string, Node> Cache = new Dictionary<string, Node>();

        public static object Evaluate(string pExpression, RowScope pScope)
        {
            return string.IsNullOrWhiteSpace(pExpression) ? null : Parse(pExpression)(pScope);
        }

        /// <summary>The parsed expression (parsed once per text); a FormatException where it is not valid.</summary>
        public static Node Parse(string pExpression)
        {
            lock (Cache)
            {
                if (!Cache.TryGetValue(pExpression, out var vNode))
                {
                    vNode = new Parser(pExpression).ParseAll();
                    Cache[pExpression] = vNode;
                }
                return vNode;
            }
        }

        /// <summary>The value in a .NET format, plain ("n2") or composite ("{0:c2}"); without one as it is.</summary>
        public static string Format(object pValue, string pFormat)
        {
            if (pValue == null)
                return string.Empty;
            if (string.IsNullOrEmpty(pFormat))
                return Convert.ToString(pValue, CultureInfo.CurrentCulture);
            try
            {
                if (pFormat.Contains("{0"))
                    return string.Format(CultureInfo.CurrentCulture, pFormat, pValue);
                return pValue is IFormattable vFormattable ? vFormattable.ToString(pFormat, CultureInfo.CurrentCulture) : pValue.ToString();
            }
            catch (FormatException)
            {
                return Convert.ToString(pValue, CultureInfo.CurrentCulture);
            }
        }

        public static bool IsTrue(object pValue)
        {
            if (pValue == null || pValue == Unset)
                return false;
            if (pValue is bool vBool)
                return vBool;
            if (IsNumber(pValue))
                return Convert.ToDecimal(pValue, CultureInfo.InvariantCulture) != 0;
            return bool.TryParse(pValue.ToString(), out var vParsed) && vParsed;
        }

        private static bool IsNumber(object pValue)
        {
            return pValue is sbyte || pValue is byte || pValue is short || pValue is ushort || pValue is int || pValue is uint
                   || pValue is long || pValue is ulong || pValue is float || pValue is double || pValue is decimal;
        }

        /// <summary>Orders two values: numbers by value, values of one type by their own order, else as text; null first.</summary>
        public static int Compare(object pLeft, object pRight)
        {
            if (pLeft == null || pRight == null)
                return pLeft == null ? (pRight == null ? 0 : -1) : 1;
            if (IsNumber(pLeft) && IsNumber(pRight))
                return Convert.ToDecimal(pLeft, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(pRight, CultureInfo.InvariantCulture));
            if (pLeft is IComparable vComparable && pLeft.GetType() == pRight.GetType())
                return vComparable.CompareTo(pRight);
            return string.Compare(Convert.ToString(pLeft, CultureInfo.InvariantCulture), Convert.ToString(pRight, CultureInfo.InvariantCulture), StringComparison.Ordinal);
        }

        public static bool AreEqual(object pLeft, object pRight)
        {
            if (pLeft == Unset)
                pLeft = null;
            if (pRight == Unset)
                pRight = null;
            if (pLeft == null || pRight == null)
                return pLeft == null && pRight == null;
            if (pLeft is Enum || pRight is Enum)
                return string.Equals(pLeft.ToString(), pRight.ToString(), StringComparison.Ordinal) || (IsNumber(pLeft) || IsNumber(pRight)) && Convert.ToInt64(pLeft) == Convert.ToInt64(pRight);
            return Compare(pLeft, pRight) == 0;
        }

        private static object Arithmetic(string pOp, object pLeft, object pRight)
        {
            if (pLeft == null || pRight == null)
                return pOp == "+" && (pLeft is string || pRight is string) ? string.Concat(pLeft, pRight) : null;
            if (!IsNumber(pLeft) || !IsNumber(pRight))
                return pOp == "+" ? string.Concat(pLeft, pRight) : null;
            var vLeft = Convert.ToDecimal(pLeft, CultureInfo.InvariantCulture);
            var vRight = Convert.ToDecimal(pRight, CultureInfo.InvariantCulture);
            switch (pOp)
            {
                case "+": return vLeft + vRight;
                case "-": return vLeft - vRight;
                case "*": return vLeft * vRight;
                case "/": return vRight == 0 ? (object)null : vLeft / vRight;
                default: return vRight == 0 ? (object)null : vLeft % vRight;
            }
        }

        private static object CallFunction(string pName, List<Node> pArgs, RowScope pScope)
        {
            switch (pName.ToLowerInvariant())
            {
                case "iif":
                    for (var vI = 0; vI + 1 < pArgs.Count; vI += 2)
                    {
                        if (IsTrue(pArgs[vI](pScope)))
                            return pArgs[vI + 1](pScope);
                    }
                    return pArgs.Count % 2 == 1 ? pArgs[pArgs.Count - 1](pScope) : null;
                case "isnullorempty":
                    var vValue = pArgs[0](pScope);
                    return vValue == null || vValue as string == string.Empty;
                case "isnull":
                    return pArgs[0](pScope) == null;
                case "sumsum":
                case "sumcount":
                case "sumavg":
                case "summin":
                case "summax":
                    return Aggregate(pName.Substring(3).ToLowerInvariant(), pArgs[0], pScope);
                default:
                    throw new NotSupportedException("Unknown function in report expression: " + pName);
            }
        }

        /// <summary>Runs the argument over every row of the scope (the band's group or report rows).</summary>
        private static object Aggregate(string pKind, Node pArg, RowScope pScope)
        {
            var vRows = pScope.Rows ?? new[] { pScope.Row };
            var vValues = vRows.Select(pRow => pArg(new RowScope(pRow, null, pScope.Parent, pScope.Parameters)))
                .Where(pX => pX != null && pX != Unset).ToList();
            if (pKind == "count")
                return vValues.Count;
            var vNumbers = vValues.Where(IsNumber).Select(pX => Convert.ToDecimal(pX, CultureInfo.InvariantCulture)).ToList();
            if (vNumbers.Count == 0)
                return pKind == "sum" ? 0m : (object)null;
            switch (pKind)
            {
                case "sum": return vNumbers.Sum();
                case "avg": return vNumbers.Average();
                case "min": return vNumbers.Min();
                default: return vNumbers.Max();
            }
        }

        internal delegate object Node(RowScope pScope);

        private sealed class Parser
        {
            private readonly string _text;
            private int _pos;

            public Parser(string pText)
            {
                _text = pText;
            }

            public Node ParseAll()
            {
                var vNode = ParseOr();
                SkipSpace();
                if (_pos < _text.Length)
                    throw Error("unexpected '" + _text[_pos] + "'");
                return vNode;
            }

            private Exception Error(string pMessage)
            {
                return new FormatException("Report expression \"" + _text + "\": " + pMessage);
            }

            private void SkipSpace()
            {
                while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos]))
                    _pos++;
            }

            private bool Accept(string pToken, bool pIsWord = false)
            {
                SkipSpace();
                if (string.Compare(_text, _pos, pToken, 0, pToken.Length, pIsWord ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) != 0)
                    return false;
                var vEnd = _pos + pToken.Length;
                if (pIsWord && vEnd < _text.Length && (char.IsLetterOrDigit(_text[vEnd]) || _text[vEnd] == '_'))
                    return false;
                _pos = vEnd;
                return true;
            }

            private void Expect(string pToken)
            {
                if (!Accept(pToken))
                    throw Error("'" + pToken + "' expected");
            }

            /// <summary>The text from after the current character up to the closing one.</summary>
            private string ReadUntil(char pClose)
            {
                var vEnd = _text.IndexOf(pClose, _pos + 1);
                if (vEnd < 0)
                    throw Error("'" + pClose + "' expected");
                var vText = _text.Substring(_pos + 1, vEnd - _pos - 1);
                _pos = vEnd + 1;
                return vText;
            }

            private Node ParseOr()
            {
                var vLeft = ParseAnd();
                while (Accept("Or", true) || Accept("||"))
                {
                    var vA = vLeft;
                    var vB = ParseAnd();
                    vLeft = pS => IsTrue(vA(pS)) || IsTrue(vB(pS));
                }
                return vLeft;
            }

            private Node ParseAnd()
            {
                var vLeft = ParseNot();
                while (Accept("And", true) || Accept("&&"))
                {
                    var vA = vLeft;
                    var vB = ParseNot();
                    vLeft = pS => IsTrue(vA(pS)) && IsTrue(vB(pS));
                }
                return vLeft;
            }

            private Node ParseNot()
            {
                if (Accept("Not", true) || Accept("!"))
                {
                    var vOperand = ParseNot();
                    return pS => !IsTrue(vOperand(pS));
                }
                return ParseComparison();
            }

            private Node ParseComparison()
            {
                var vLeft = ParseAdditive();
                foreach (var vOp in new[] { "==", "<>", "!=", "<=", ">=", "=", "<", ">" })
                {
                    if (!Accept(vOp))
                        continue;
                    var vRight = ParseAdditive();
                    var vA = vLeft;
                    switch (vOp)
                    {
                        case "==":
                        case "=": return pS => AreEqual(vA(pS), vRight(pS));
                        case "<>":
                        case "!=": return pS => !AreEqual(vA(pS), vRight(pS));
                    }
                    return pS =>
                    {
                        var vL = vA(pS);
                        var vR = vRight(pS);
                        if (vL == null || vR == null)
                            return false;
                        var vC = Compare(vL, vR);
                        return vOp == "<" ? vC < 0 : vOp == ">" ? vC > 0 : vOp == "<=" ? vC <= 0 : vC >= 0;
                    };
                }
                return vLeft;
            }

            private Node ParseAdditive()
            {
                var vLeft = ParseMultiplicative();
                while (true)
                {
                    var vOp = Accept("+") ? "+" : Accept("-") ? "-" : null;
                    if (vOp == null)
                        return vLeft;
                    var vA = vLeft;
                    var vB = ParseMultiplicative();
                    vLeft = pS => Arithmetic(vOp, vA(pS), vB(pS));
                }
            }

            private Node ParseMultiplicative()
            {
                var vLeft = ParseUnary();
                while (true)
                {
                    var vOp = Accept("*") ? "*" : Accept("/") ? "/" : Accept("%") ? "%" : null;
                    if (vOp == null)
                        return vLeft;
                    var vA = vLeft;
                    var vB = ParseUnary();
                    vLeft = pS => Arithmetic(vOp, vA(pS), vB(pS));
                }
            }

            private Node ParseUnary()
            {
                if (Accept("-"))
                {
                    var vOperand = ParseUnary();
                    return pS => Arithmetic("-", 0m, vOperand(pS));
                }
                return ParsePrimary();
            }

            private Node ParsePrimary()
            {
                SkipSpace();
                if (_pos >= _text.Length)
                    throw Error("unexpected end");
                var vChar = _text[_pos];
                if (Accept("("))
                {
                    var vInner = ParseOr();
                    Expect(")");
                    return vInner;
                }
                if (Accept("?"))
                    return pS => Unset;
                if (vChar == '[')
                {
                    var vPath = ReadUntil(']').Trim();
                    return pS => pS.GetField(vPath);
                }
                if (vChar == '#')
                {
                    var vDate = DateTime.Parse(ReadUntil('#'), CultureInfo.InvariantCulture);
                    return pS => vDate;
                }
                if (vChar == '\'')
                {
                    var vBuilder = new System.Text.StringBuilder();
                    _pos++;
                    while (true)
                    {
                        if (_pos >= _text.Length)
                            throw Error("unterminated string");
                        if (_text[_pos] == '\'')
                        {
                            if (_pos + 1 < _text.Length && _text[_pos + 1] == '\'')
                            {
                                vBuilder.Append('\'');
                                _pos += 2;
                                continue;
                            }
                            _pos++;
                            break;
                        }
                        vBuilder.Append(_text[_pos++]);
                    }
                    var vString = vBuilder.ToString();
                    return pS => vString;
                }
                if (char.IsDigit(vChar) || vChar == '.')
                {
                    var vStart = _pos;
                    while (_pos < _text.Length && (char.IsDigit(_text[_pos]) || _text[_pos] == '.'))
                        _pos++;
                    var vNumber = decimal.Parse(_text.Substring(vStart, _pos - vStart), CultureInfo.InvariantCulture);
                    // Type suffixes of numeric literals (1m, 2.5f, ...) carry no meaning here.
                    while (_pos < _text.Length && char.IsLetter(_text[_pos]))
                        _pos++;
                    return pS => vNumber;
                }
                if (char.IsLetter(vChar) || vChar == '_')
                {
                    var vStart = _pos;
                    while (_pos < _text.Length && (char.IsLetterOrDigit(_text[_pos]) || _text[_pos] == '_'))
                        _pos++;
                    var vName = _text.Substring(vStart, _pos - vStart);
                    if (Accept("("))
                    {
                        var vArgs = new List<Node>();
                        if (!Accept(")"))
                        {
                            do
                            {
                                vArgs.Add(ParseOr());
                            } while (Accept(","));
                            Expect(")");
                        }
                        return pS => CallFunction(vName, vArgs, pS);
                    }
                    if (vName.Equals("True", StringComparison.OrdinalIgnoreCase))
                        return pS => true;
                    if (vName.Equals("False", StringComparison.OrdinalIgnoreCase))
                        return pS => false;
                    if (vName.Equals("Null", StringComparison.OrdinalIgnoreCase))
                        return pS => null;
                    // A bare name is a field, as the mail-merge form of a label's text writes it.
                    return pS => pS.GetField(vName);
                }
                throw Error("unexpected '" + vChar + "'");
            }
        }
    }
}
