using System;
using System.Windows.Data;
using SelroLor.SubControls;

namespace SelroLor.Konfig.Converters
{
    /// <summary>
    /// Turns an attachment string ("a.pdf#;b.txt;") into the AttachmentControl's rows. Nothing is
    /// written back: the host changes the string through AddAttachment/RemoveAttachment.
    /// </summary>
    public class StringToAnhangItemConverter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            return AttachmentControl.GetAnhangenFromAnhangString(pValue as string);
        }

        public object ConvertBack(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            return Binding.DoNothing;
        }
    }
}
