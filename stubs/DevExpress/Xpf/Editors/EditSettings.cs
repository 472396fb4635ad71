// Stand-in for DevExpress: DevExpress.Xpf.Editors.Settings, the editor settings a grid column (or a
// bar item) uses to show its values: display format, mask and alignment.
using System;
using System.Windows;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditSettings : DependencyObject
    {
        public static readonly DependencyProperty DisplayFormatProperty = DependencyProperty.Register(
            "DisplayFormat", typeof(string), typeof(BaseEditSettings));

        public static readonly DependencyProperty HorizontalContentAlignmentProperty = DependencyProperty.Register(
            "HorizontalContentAlignment", typeof(HorizontalAlignment), typeof(BaseEditSettings), new PropertyMetadata(HorizontalAlignment.Left));

        /// <summary>A .NET format: "c2", or a composite one such as "{0:n2}".</summary>
        public string DisplayFormat
        {
            get => (string)GetValue(DisplayFormatProperty);
            set => SetValue(DisplayFormatProperty, value);
        }

        public HorizontalAlignment HorizontalContentAlignment
        {
            get => (HorizontalAlignment)GetValue(HorizontalContentAlignmentProperty);
            set => SetValue(HorizontalContentAlignmentProperty, value);
        }

        /// <summary>The value as this setting shows it.</summary>
        public virtual string Format(object value) => CriteriaEvaluator.Format(value, DisplayFormat);
    }

    public class TextEditSettings : BaseEditSettings
    {
        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register(
            "Mask", typeof(string), typeof(TextEditSettings));

        public static readonly DependencyProperty MaskTypeProperty = DependencyProperty.Register(
            "MaskType", typeof(MaskType), typeof(TextEditSettings), new PropertyMetadata(MaskType.None));

        public static readonly DependencyProperty MaskUseAsDisplayFormatProperty = DependencyProperty.Register(
            "MaskUseAsDisplayFormat", typeof(bool), typeof(TextEditSettings), new PropertyMetadata(false));

        public string Mask
        {
            get => (string)GetValue(MaskProperty);
            set => SetValue(MaskProperty, value);
        }

        public MaskType MaskType
        {
            get => (MaskType)GetValue(MaskTypeProperty);
            set => SetValue(MaskTypeProperty, value);
        }

        public bool MaskUseAsDisplayFormat
        {
            get => (bool)GetValue(MaskUseAsDisplayFormatProperty);
            set => SetValue(MaskUseAsDisplayFormatProperty, value);
        }

        public override string Format(object value) =>
            string.IsNullOrEmpty(DisplayFormat) && MaskUseAsDisplayFormat && MaskType == MaskType.Numeric
                ? CriteriaEvaluator.Format(value, Mask)
                : base.Format(value);
    }

    /// <summary>Shows dates in the short date format unless a DisplayFormat is given.</summary>
    public class DateEditSettings : TextEditSettings
    {
        public override string Format(object value) =>
            string.IsNullOrEmpty(DisplayFormat) && value is DateTime d ? d.ToShortDateString() : base.Format(value);
    }

    public class ComboBoxEditSettings : TextEditSettings
    {
    }
}
