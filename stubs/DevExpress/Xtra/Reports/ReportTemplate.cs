// Stand-in for DevExpress's report renderer: reads and writes report templates (.repx) in this
// stand-in's own plain XML format, since the original format can't be had. Each element is a report
// object named by its type (XtraReport, DetailBand, XRLabel, ExpressionBinding, Parameter, ...);
// its simple properties are attributes, its option objects (StylePriority, ExportOptions, ...) and
// collections (Bands, Controls, ExpressionBindings, SortFields, GroupFields, Parameters) are child
// elements of the same name. Fonts, colors, sizes and images are written as plain text. The root
// is an XtraReport element; for a report of the program's own class, its Class attribute names that
// class, which loading creates again (its layout replaced by the template's, its fields bound to the
// template's objects of the same name), so the class's own code (SetData, ...) still runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.UI
{
    internal static class ReportTemplate
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static void Save(XtraReport pReport, string pPath)
        {
            var vRoot = new XElement(nameof(XtraReport));
            if (pReport.GetType() != typeof(XtraReport))
                vRoot.SetAttributeValue("Class", pReport.GetType().FullName);
            WriteMembers(vRoot, pReport, CreateObject(pReport.GetType()));
            new XDocument(vRoot).Save(pPath);
        }

        public static XtraReport Load(string pPath)
        {
            var vRoot = XDocument.Load(pPath).Root;
            if (vRoot == null || vRoot.Name.LocalName != nameof(XtraReport))
                throw new InvalidDataException("Not a report template: " + pPath);
            // The report's class, found by its name in the loaded assemblies (the program's report classes are in its own).
            var vClass = (string)vRoot.Attribute("Class");
            var vType = vClass == null ? null : AppDomain.CurrentDomain.GetAssemblies()
                .Select(pX => pX.GetType(vClass, false)).FirstOrDefault(pX => pX != null && typeof(XtraReport).IsAssignableFrom(pX));
            var vReport = (XtraReport)CreateObject(vType ?? typeof(XtraReport));
            // The template's bands and parameters replace those the class builds.
            vReport.Bands.Clear();
            vReport.Parameters.Clear();
            ReadObject(vRoot, vReport);
            BindFields(vReport);
            return vReport;
        }

        /// <summary>Points the fields of the report's class at the template's bands, controls and parameters of the same name.</summary>
        private static void BindFields(XtraReport pReport)
        {
            var vNamed = new Dictionary<string, object>();
            foreach (var vParameter in pReport.Parameters.Where(pX => pX.Name != null))
                vNamed[vParameter.Name] = vParameter;
            void Collect(XRControl pControl)
            {
                if (pControl.Name != null)
                    vNamed[pControl.Name] = pControl;
                foreach (var vChild in (pControl as Band)?.Controls ?? Enumerable.Empty<XRControl>())
                    Collect(vChild);
                foreach (var vBand in (pControl as XtraReportBase)?.Bands ?? Enumerable.Empty<Band>())
                    Collect(vBand);
            }
            Collect(pReport);
            for (var vType = pReport.GetType(); vType != typeof(XtraReport); vType = vType.BaseType)
            {
                foreach (var vField in vType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (vNamed.TryGetValue(vField.Name, out var vObject) && vField.FieldType.IsInstanceOfType(vObject))
                        vField.SetValue(pReport, vObject);
                }
            }
        }

        private static XElement WriteObject(object pObject)
        {
            var vElement = new XElement(pObject.GetType().Name);
            WriteMembers(vElement, pObject, CreateObject(pObject.GetType()));
            return vElement;
        }

        /// <summary>Writes the values that differ from those of the default object (a new one of the type that loading creates).</summary>
        private static void WriteMembers(XElement pElement, object pObject, object pDefault)
        {
            foreach (var vProperty in pObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (vProperty.GetIndexParameters().Length > 0 || !vProperty.CanRead)
                    continue;
                var vValue = vProperty.GetValue(pObject);
                if (vValue == null || vProperty.CanWrite && Equals(vValue, vProperty.GetValue(pDefault)))
                    continue;
                if (vValue is IList vList && !vProperty.CanWrite)
                {
                    if (vList.Count > 0)
                        pElement.Add(new XElement(vProperty.Name, vList.Cast<object>().Select(WriteObject)));
                    continue;
                }
                if (vProperty.GetCustomAttribute<BrowsableAttribute>()?.Browsable == false)
                    continue;
                var vText = ToText(vValue);
                if (vText != null)
                {
                    if (vProperty.CanWrite)
                        pElement.SetAttributeValue(vProperty.Name, vText);
                }
                else if (vProperty.PropertyType.Namespace?.StartsWith("DevExpress") == true)
                {
                    var vChild = new XElement(vProperty.Name);
                    WriteMembers(vChild, vValue, vProperty.GetValue(pDefault) ?? CreateObject(vProperty.PropertyType));
                    if (vChild.HasAttributes || vChild.HasElements || vProperty.CanWrite)
                        pElement.Add(vChild);
                }
            }
        }

        private static void ReadObject(XElement pElement, object pObject)
        {
            var vType = pObject.GetType();
            foreach (var vAttribute in pElement.Attributes())
            {
                var vProperty = vType.GetProperty(vAttribute.Name.LocalName);
                if (vProperty != null && vProperty.CanWrite)
                    vProperty.SetValue(pObject, FromText(vAttribute.Value, vProperty.PropertyType));
            }
            foreach (var vChild in pElement.Elements())
            {
                var vProperty = vType.GetProperty(vChild.Name.LocalName);
                if (vProperty == null)
                    continue;
                var vValue = vProperty.GetValue(pObject);
                if (vValue is IList vList && !vProperty.CanWrite)
                {
                    foreach (var vItemElement in vChild.Elements())
                    {
                        var vItem = Create(vItemElement.Name.LocalName);
                        ReadObject(vItemElement, vItem);
                        vList.Add(vItem);
                    }
                    continue;
                }
                if (vValue == null && vProperty.CanWrite)
                {
                    vValue = Activator.CreateInstance(vProperty.PropertyType);
                    vProperty.SetValue(pObject, vValue);
                }
                if (vValue != null)
                    ReadObject(vChild, vValue);
            }
        }

        private static object Create(string pTypeName)
        {
            var vType = new[] { typeof(ExpressionBinding), typeof(GroupField), typeof(Parameter), typeof(PdfAttachment) }
                .FirstOrDefault(pX => pX.Name == pTypeName)
                ?? typeof(XtraReport).Assembly.GetType(typeof(XRControl).Namespace + "." + pTypeName);
            if (vType == null || vType.Name != pTypeName)
                throw new InvalidDataException("Unknown report element: " + pTypeName);
            return CreateObject(vType);
        }

        private static object CreateObject(Type pType)
        {
            if (pType == typeof(ExpressionBinding))
                return new ExpressionBinding(null, null, null);
            if (pType == typeof(GroupField))
                return new GroupField(null, XRColumnSortOrder.None);
            return Activator.CreateInstance(pType);
        }

        /// <summary>Text for a value that is written as an attribute; null for other values.</summary>
        private static string ToText(object pValue)
        {
            switch (pValue)
            {
                case string vString: return vString;
                case Enum vEnum: return vEnum.ToString();
                case bool vBool: return vBool ? "true" : "false";
                case IFormattable vNumber when pValue.GetType().IsPrimitive || pValue is decimal: return vNumber.ToString(null, Invariant);
                case DateTime vDate: return vDate.ToString("o", Invariant);
                case PointFloat vPoint: return Join(vPoint.X, vPoint.Y);
                case SizeF vSize: return Join(vSize.Width, vSize.Height);
                case PaddingInfo vPadding: return Join(vPadding.Left, vPadding.Right, vPadding.Top, vPadding.Bottom, vPadding.Dpi);
                case Margins vMargins: return Join(vMargins.Left, vMargins.Right, vMargins.Top, vMargins.Bottom);
                case Color vColor: return vColor.IsEmpty ? null : "#" + vColor.ToArgb().ToString("X8", Invariant);
                case Font vFont: return string.Join(";", vFont.Name, vFont.SizeInPoints.ToString(Invariant), (int)vFont.Style);
                case Image vImage:
                    var vPng = ReportRenderer.ToPng(vImage);
                    return vPng == null ? null : Convert.ToBase64String(vPng);
            }
            return null;
        }

        private static object FromText(string pText, Type pType)
        {
            var vParts = pText.Split(';');
            float Part(int pIndex) => float.Parse(vParts[pIndex], Invariant);
            if (pType == typeof(string) || pType == typeof(object))
                return pText;
            if (pType.IsEnum)
                return Enum.Parse(pType, pText);
            if (pType == typeof(PointFloat))
                return new PointFloat(Part(0), Part(1));
            if (pType == typeof(SizeF))
                return new SizeF(Part(0), Part(1));
            if (pType == typeof(PaddingInfo))
                return new PaddingInfo((int)Part(0), (int)Part(1), (int)Part(2), (int)Part(3), Part(4));
            if (pType == typeof(Margins))
                return new Margins((int)Part(0), (int)Part(1), (int)Part(2), (int)Part(3));
            if (pType == typeof(Color))
                return Color.FromArgb(int.Parse(pText.TrimStart('#'), NumberStyles.HexNumber, Invariant));
            if (pType == typeof(Font))
                return new Font(vParts[0], Part(1), (FontStyle)int.Parse(vParts[2], Invariant));
            if (pType == typeof(Image))
                return Image.FromStream(new MemoryStream(Convert.FromBase64String(pText)));
            return Convert.ChangeType(pText, pType, Invariant);
        }

        private static string Join(params object[] pValues)
        {
            return string.Join(";", pValues.Select(pX => Convert.ToString(pX, Invariant)));
        }
    }
}
