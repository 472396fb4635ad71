// Stand-in for DevExpress: DevExpress.Data (display-name provider of report data sources) and
// DevExpress.Data.Filtering (filter criteria the grid applies to its rows: the In operator the
// program builds, and the filter strings it assigns, e.g. "[IstLieferant] = True", which the
// criteria evaluator of Criteria.cs runs).
using System.Collections;
using System.Collections.Generic;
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
    /// <summary>A filter condition tested against one row.</summary>
    public abstract class CriteriaOperator
    {
        internal abstract bool Fit(object row);

        /// <summary>The property the condition tests, when it tests exactly one.</summary>
        internal virtual string PropertyName => null;

        /// <summary>Parses the grid's filter language: [Field] op value, joined by And/Or/Not and parentheses.</summary>
        internal static CriteriaOperator Parse(string text) =>
            string.IsNullOrWhiteSpace(text) ? null : new ParsedCriteria(CriteriaEvaluator.Parse(text));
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

        internal override bool Fit(object row)
        {
            var value = RowScope.GetValue(row, _propertyName);
            return Operands.Any(o => CriteriaEvaluator.AreEqual(value, o));
        }
    }

    /// <summary>A condition written in the filter language.</summary>
    internal sealed class ParsedCriteria : CriteriaOperator
    {
        private readonly CriteriaEvaluator.Node _expression;

        public ParsedCriteria(CriteriaEvaluator.Node expression) { _expression = expression; }

        internal override bool Fit(object row) => CriteriaEvaluator.IsTrue(_expression(new RowScope(row, null, null, null)));
    }
}
