// Stand-in for the marketplace web-service runtime's response reader: reads values, model objects
// and lists from the elements of the XML that the service answers with.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace MWSClientCsRuntime
{
    public class MwsXmlReader : IMwsReader
    {
        private readonly XmlElement _element;

        public MwsXmlReader(XmlElement pElement)
        {
            _element = pElement;
        }

        public T ReadAttribute<T>(string pName)
        {
            XmlAttribute vAttribute = _element.GetAttributeNode(pName);
            return vAttribute == null ? default(T) : (T)Parse(typeof(T), vAttribute.Value);
        }

        public T ReadValue<T>()
        {
            return (T)Parse(typeof(T), _element.InnerText);
        }

        /// <summary>The child element of that name; default when the answer has none.</summary>
        public T Read<T>(string pName)
        {
            XmlElement vChild = Children(pName).FirstOrDefault();
            return vChild == null ? default(T) : (T)Convert(typeof(T), vChild);
        }

        /// <summary>The items of the child list element; empty when the answer has none.</summary>
        public List<T> ReadList<T>(string pName, string pMemberName)
        {
            XmlElement vChild = Children(pName).FirstOrDefault();
            return vChild == null ? new List<T>() : new MwsXmlReader(vChild).ReadList<T>(pMemberName);
        }

        public List<T> ReadList<T>(string pMemberName)
        {
            return Children(pMemberName).Select(pE => (T)Convert(typeof(T), pE)).ToList();
        }

        public List<XmlElement> ReadAny()
        {
            return _element.ChildNodes.OfType<XmlElement>().ToList();
        }

        private IEnumerable<XmlElement> Children(string pName)
        {
            return _element.ChildNodes.OfType<XmlElement>().Where(pE => pE.LocalName == pName);
        }

        private static object Convert(Type pType, XmlElement pElement)
        {
            if (!typeof(IMwsObject).IsAssignableFrom(pType))
                return Parse(pType, pElement.InnerText);

            var vObject = (IMwsObject)Activator.CreateInstance(pType);
            vObject.ReadFragmentFrom(new MwsXmlReader(pElement));
            return vObject;
        }

        private static object Parse(Type pType, string pText)
        {
            Type vType = Nullable.GetUnderlyingType(pType) ?? pType;
            if (vType == typeof(string))
                return pText;
            if (vType == typeof(DateTime))
                return XmlConvert.ToDateTime(pText, XmlDateTimeSerializationMode.Local);
            if (vType == typeof(bool))
                return XmlConvert.ToBoolean(pText);
            if (vType.IsEnum)
                return Enum.Parse(vType, pText, true);
            return System.Convert.ChangeType(pText, vType, CultureInfo.InvariantCulture);
        }
    }
}
