using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace SelroLor.Konfig.Converters
{
    public class DecimalToConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            try
            {
                if (pValue == null)
                {
                    // Null becomes the integer 0 rather than a decimal, whatever the target type.
                    return 0;
                }

                var aType = pArameter as Type;
                if (aType == null)
                {
                    // Without a Type parameter the value passes through unchanged.
                    return pValue;
                }




                // E.g. 12.5m with parameter typeof(int) gives 12 after ChangeType's rounding; an
                // unconvertible value ends in UnsetValue.
                return System.Convert.ChangeType(pValue, aType);
            }
            catch
            {

                return DependencyProperty.UnsetValue;
            }
        }

       

        public object ConvertBack(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            try
            {
                // Text that does not parse as a decimal is rejected and the source keeps its
                // value.
                return System.Convert.ToDecimal(pValue);
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }
        }

        // This MarkupExtension makes it easy to set a resource in XAML that does not need to be declared as a static resource.
        // Can be used where a Binding cannot be (Setters, Triggers, etc.)

        public override object ProvideValue(IServiceProvider pServiceProvider)
        {
            return this;
        }
    }
    
}
