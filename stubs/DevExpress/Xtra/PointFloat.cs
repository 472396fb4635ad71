// Stand-in for DevExpress's report renderer: the location of a report control, in report units
// (editable as "X; Y" in the stand-in designer's property grid).
using System;
using System.ComponentModel;
using System.Globalization;

namespace DevExpress.Utils
{
    [TypeConverter(typeof(PointFloatConverter))]
    public struct PointFloat
    {
        public PointFloat(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }

        public override string ToString() => string.Format(CultureInfo.CurrentCulture, "{0}; {1}", X, Y);
    }

    internal sealed class PointFloatConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string vText))
                return base.ConvertFrom(context, culture, value);
            var vParts = vText.Split(';');
            if (vParts.Length != 2)
                throw new FormatException("X; Y");
            return new PointFloat(float.Parse(vParts[0], culture ?? CultureInfo.CurrentCulture), float.Parse(vParts[1], culture ?? CultureInfo.CurrentCulture));
        }
    }
}
