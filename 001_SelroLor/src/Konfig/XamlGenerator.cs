/*
 * Builds XAML text with one captioned text box per public static property of AppSettings, each
 * bound by path to the AppSettings static resource.
 */
using System.Reflection;
using System.Text;
using SelroLor.AppDataSettings;

namespace SelroLor.Konfig
{
    public static class XamlGenerator
    {
        /// <summary>
        /// Doubled braces are string.Format escapes that come out as single braces, so a property X
        /// yields Caption="X" and Path = X inside a konfig:CultureBinding markup extension.
        /// </summary>
        private const string Template = "<dxdo:LayoutControlItem Caption=\"{0}\"> \r\n" +
                                        "<TextBox Text = \"{{konfig:CultureBinding Source = {{ StaticResource AppSettings }}, Path = {1}}}\"></TextBox >\r\n" +
                                        "</dxdo:LayoutControlItem>";


        public static string CreateXamlForProperties()
        {
            var sb = new StringBuilder();


            // Reflection does not guarantee property order, so the order of the generated items
            // may vary.
            foreach (var aProperty in typeof (AppSettings).GetProperties(BindingFlags.Static | BindingFlags.Public))
            {
                var aXamlItem = string.Format(Template, aProperty.Name, aProperty.Name);

                sb.AppendLine(aXamlItem);
            }

            return sb.ToString();


        }
    }

}
