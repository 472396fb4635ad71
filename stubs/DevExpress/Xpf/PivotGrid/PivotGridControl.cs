// Stand-in for DevExpress: DevExpress.Xpf.PivotGrid.PivotGridControl. The suite's pivot engine is not
// rebuilt: the control lists the rows of its DataSource in a read-only table, one column per
// property.
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.PivotGrid
{
    public class PivotGridControl : ContentControl
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", typeof(object), typeof(PivotGridControl),
            new PropertyMetadata(null, (d, e) => ((PivotGridControl)d)._grid.ItemsSource = e.NewValue as IEnumerable));

        private readonly DataGrid _grid = new DataGrid { IsReadOnly = true, AutoGenerateColumns = true };

        public PivotGridControl()
        {
            Content = _grid;
        }

        public object DataSource
        {
            get => GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }
    }
}
