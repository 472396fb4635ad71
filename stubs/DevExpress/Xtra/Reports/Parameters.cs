// Stand-in for DevExpress's report renderer: report parameters, read by expressions as
// [Parameters.Name].
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter
    {
        public string Name { get; set; }
        /// <summary>Whether the user is asked for the value; this stand-in never asks.</summary>
        public bool Visible { get; set; } = true;
        public object Value { get; set; }

        public override string ToString() => Name;
    }

    public class ParameterCollection : Collection<Parameter>
    {
        /// <summary>The parameter of that name, or null.</summary>
        public Parameter this[string name] => this.FirstOrDefault(pX => pX.Name == name);

        public void AddRange(Parameter[] parameters)
        {
            foreach (var parameter in parameters)
                Add(parameter);
        }
    }
}
