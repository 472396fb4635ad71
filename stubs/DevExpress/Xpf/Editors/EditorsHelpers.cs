// Stand-in for DevExpress: the value converters of DevExpress.Xpf.Editors.Helpers that turn an
// editor's EditValue (a number, a date or their text in the current culture) into a decimal or a
// DateTime; a value that is neither gives null.
using System;
using System.Globalization;

namespace DevExpress.Xpf.Editors.Helpers
{
    public static class ObjectToDecimalConverter
    {
        public static decimal? TryConvertToDecimal(object pValue)
        {
            switch (pValue)
            {
                case null: return null;
                case decimal vDecimal: return vDecimal;
                case string vText:
                    return decimal.TryParse(vText, NumberStyles.Any, CultureInfo.CurrentCulture, out var vParsed) ? vParsed : (decimal?)null;
                case IConvertible vConvertible when !(pValue is DateTime) && !(pValue is bool):
                    try { return vConvertible.ToDecimal(CultureInfo.CurrentCulture); }
                    catch (Exception) { return null; }
                default: return null;
            }
        }
    }

    public static class ObjectToDateTimeConverter
    {
        public static DateTime? TryConvertToDateTime(object pValue)
        {
            switch (pValue)
            {
                case DateTime vDate: return vDate;
                case DateTimeOffset vOffset: return vOffset.DateTime;
                case string vText:
                    return DateTime.TryParse(vText, CultureInfo.CurrentCulture, DateTimeStyles.None, out var vParsed) ? vParsed : (DateTime?)null;
                default: return null;
            }
        }
    }
}
