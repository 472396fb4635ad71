// Stand-in for the marketplace web-service runtime's model base: a request writes its public
// properties as the operation's parameters, a response reads its properties from the XML
// elements of the same names (a list from its element's children named after the item type).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace MWSClientCsRuntime
{
    /// <summary>Names the parameter member of a list property ("MarketplaceId.Id.1").</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MwsListMemberAttribute : Attribute
    {
        public MwsListMemberAttribute(string pName)
        {
            Name = pName;
        }

        public string Name { get; }
    }

    public abstract class MwsObject : IMwsObject
    {
        private static readonly MethodInfo ReadMethod = typeof(IMwsReader).GetMethod(nameof(IMwsReader.Read));
        private static readonly MethodInfo ReadListMethod = typeof(IMwsReader).GetMethod(nameof(IMwsReader.ReadList), new[] { typeof(string), typeof(string) });
        private static readonly MethodInfo WriteListMethod = Array.Find(typeof(IMwsWriter).GetMethods(),
            pM => pM.Name == nameof(IMwsWriter.WriteList) && pM.GetParameters().Length == 3);

        public void ReadFragmentFrom(IMwsReader pReader)
        {
            foreach (PropertyInfo vProperty in GetType().GetProperties())
            {
                if (!vProperty.CanWrite)
                    continue;
                Type vItemType = ListItemType(vProperty.PropertyType);
                object vValue = vItemType != null
                    ? ReadListMethod.MakeGenericMethod(vItemType).Invoke(pReader, new object[] { vProperty.Name, MemberName(vProperty, vItemType) })
                    : ReadMethod.MakeGenericMethod(vProperty.PropertyType).Invoke(pReader, new object[] { vProperty.Name });
                if (vValue != null)
                    vProperty.SetValue(this, vValue);
            }
        }

        /// <summary>Every property that is set; one left null is not sent.</summary>
        public void WriteFragmentTo(IMwsWriter pWriter)
        {
            foreach (PropertyInfo vProperty in GetType().GetProperties())
            {
                object vValue = vProperty.GetValue(this);
                if (vValue == null)
                    continue;
                Type vItemType = ListItemType(vProperty.PropertyType);
                if (vItemType != null)
                    WriteListMethod.MakeGenericMethod(vItemType).Invoke(pWriter, new[] { vProperty.Name, MemberName(vProperty, vItemType), vValue });
                else
                    pWriter.Write(vProperty.Name, vValue);
            }
        }

        public void WriteTo(IMwsWriter pWriter)
        {
            pWriter.BeginObject(GetType().Name);
            WriteFragmentTo(pWriter);
            pWriter.EndObject(GetType().Name);
        }

        // The program shows no model as XML.
        public string ToXML()
        {
            throw new NotSupportedException();
        }

        public string ToXMLFragment()
        {
            throw new NotSupportedException();
        }

        private static Type ListItemType(Type pType)
        {
            return pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof(List<>) ? pType.GetGenericArguments()[0] : null;
        }

        private static string MemberName(PropertyInfo pProperty, Type pItemType)
        {
            return pProperty.GetCustomAttribute<MwsListMemberAttribute>()?.Name ?? pItemType.Name;
        }
    }
}
