/*
 * Extracts plain text from RTF content by loading it into a Windows Forms RichTextBox and reading
 * back its Text; one-way only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Forms;

namespace SelroLor.Konfig.Converters
{
    public class RtfTextToTextConverter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            try
            {
                // Setting Rtf throws ArgumentException for input that is not valid RTF, which
                // sends plain strings to the fallback below, where they pass through as text.
                return new RichTextBox{Rtf = pValue as string}.Text;
            }
            catch (ArgumentException)
            {
                return new RichTextBox{Text = (string)pValue}.Text;
            }
        }

        public object ConvertBack(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            return DependencyProperty.UnsetValue;
        }
       


        
    }
}
