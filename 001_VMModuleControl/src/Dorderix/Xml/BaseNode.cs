/*
 * Writes the public state of a derived object to XML by reflection and reads it back. Public
 * instance fields (a hiding field wins over the hidden one) become child elements named after
 * them, for the node and for any object inside it alike (as MemoryHelper.DeepCopyObject, state
 * lives in public fields); the root element is named after the node's full type name. Values with
 * a string TypeConverter (numbers, enums, Point, PixelFormat...) are written as invariant text,
 * byte[] as Base64, lists as <Item> children, other objects by their fields. A "type" attribute
 * records a runtime type that differs from the declared one, and null="1" a null value. Init also
 * takes a field from an attribute of the same name when no such child element exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Input;
using System.Xml;

namespace Dorderix.Xml
{
    public class BaseNode
    {
        public virtual BaseNode Init(XmlNode node)
        {
            foreach (FieldInfo field in Fields(GetType(), false))
            {
                XmlElement child = node[field.Name];
                XmlAttribute attribute = node.Attributes?[field.Name];
                if (child != null)
                {
                    field.SetValue(this, ReadValue(child, field.FieldType));
                }
                else if (attribute != null && Converter(field.FieldType) is TypeConverter converter)
                {
                    field.SetValue(this, converter.ConvertFromInvariantString(attribute.Value));
                }
            }
            return this;
        }

        /// <summary>
        /// Runs before the fields are written; AfterSaveBaseNode always follows.
        /// </summary>
        protected virtual void BeforSaveBaseNode()
        {
        }

        protected virtual void AfterSaveBaseNode()
        {
        }

        /// <summary>
        /// Deep copy through XML; with excludeMarked the [CloneExclude] fields keep the new
        /// instance's defaults.
        /// </summary>
        public T Clone<T>(bool excludeMarked) where T : BaseNode
        {
            BaseNode copy = (BaseNode)Activator.CreateInstance(GetType(), true);
            return (T)copy.Init(ToXml(excludeMarked).DocumentElement);
        }

        public T Clone<T>() where T : BaseNode
        {
            return Clone<T>(false);
        }

        /// <summary>
        /// True when the two nodes' written XML differs, i.e. some value changed.
        /// </summary>
        public bool CompareValues(BaseNode other, bool excludeMarked)
        {
            return other == null || ToXml(excludeMarked).OuterXml != other.ToXml(excludeMarked).OuterXml;
        }

        public string ToXmlStringWithHead()
        {
            return ToXmlStringWithHead(false);
        }

        public string ToXmlStringWithHead(bool indent)
        {
            return Encoding.UTF8.GetString(ToXmlBytes(indent));
        }

        public void Save(string fileName)
        {
            File.WriteAllBytes(fileName, ToXmlBytes(true));
        }

        /// <summary>
        /// With checkType the root element must be named after this node's type.
        /// </summary>
        public void loadXmlByString(string xml, bool checkType)
        {
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(xml);
            Load(doc, checkType);
        }

        public void loadXml(byte[] data, bool checkType)
        {
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            using (MemoryStream stream = new MemoryStream(data))
            {
                doc.Load(stream);
            }
            Load(doc, checkType);
        }

        private void Load(XmlDocument doc, bool checkType)
        {
            if (checkType && doc.DocumentElement.Name != XmlConvert.EncodeName(GetType().FullName))
            {
                throw new XmlException(string.Format("Root {0} is not {1}.", doc.DocumentElement.Name, GetType().FullName));
            }
            Init(doc.DocumentElement);
        }

        private byte[] ToXmlBytes(bool indent)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = indent, Encoding = new UTF8Encoding(false) }))
                {
                    ToXml(false).Save(writer);
                }
                return stream.ToArray();
            }
        }

        private XmlDocument ToXml(bool excludeMarked)
        {
            XmlDocument doc = new XmlDocument();
            Write(doc.AppendChild(doc.CreateElement(XmlConvert.EncodeName(GetType().FullName))) as XmlElement, excludeMarked);
            return doc;
        }

        private void Write(XmlElement element, bool excludeMarked)
        {
            BeforSaveBaseNode();
            try
            {
                foreach (FieldInfo field in Fields(GetType(), excludeMarked))
                {
                    WriteValue(AddChild(element, field.Name), field.GetValue(this), field.FieldType, excludeMarked);
                }
            }
            finally
            {
                AfterSaveBaseNode();
            }
        }

        private static void WriteValue(XmlElement element, object value, Type declared, bool excludeMarked)
        {
            if (value == null)
            {
                element.SetAttribute("null", "1");
                return;
            }
            Type type = value.GetType();
            if (type != declared)
            {
                element.SetAttribute("type", type.FullName + ", " + type.Assembly.GetName().Name);
            }
            if (value is byte[] bytes)
            {
                element.InnerText = Convert.ToBase64String(bytes);
            }
            else if (Converter(type) is TypeConverter converter)
            {
                element.InnerText = converter.ConvertToInvariantString(value);
            }
            else if (value is IList list)
            {
                foreach (object item in list)
                {
                    WriteValue(AddChild(element, "Item"), item, ItemType(type), excludeMarked);
                }
            }
            else if (value is BaseNode node)
            {
                node.Write(element, excludeMarked);
            }
            else
            {
                foreach (FieldInfo field in Fields(type, excludeMarked))
                {
                    WriteValue(AddChild(element, field.Name), field.GetValue(value), field.FieldType, excludeMarked);
                }
            }
        }

        private static object ReadValue(XmlElement element, Type type)
        {
            if (element.GetAttribute("null") == "1" || (element.HasAttribute("type") && (type = FindType(element.GetAttribute("type"))) == null))
            {
                return null;
            }
            if (type == typeof(byte[]))
            {
                return Convert.FromBase64String(element.InnerText);
            }
            if (Converter(type) is TypeConverter converter)
            {
                return converter.ConvertFromInvariantString(element.InnerText);
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                List<object> items = element.ChildNodes.OfType<XmlElement>().Select(e => ReadValue(e, ItemType(type))).ToList();
                IList list = type.IsArray ? Array.CreateInstance(type.GetElementType(), items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    if (type.IsArray)
                    {
                        list[i] = items[i];
                    }
                    else
                    {
                        list.Add(items[i]);
                    }
                }
                return list;
            }
            if (typeof(BaseNode).IsAssignableFrom(type))
            {
                return ((BaseNode)Activator.CreateInstance(type, true)).Init(element);
            }
            object value = Activator.CreateInstance(type);
            foreach (FieldInfo field in Fields(type, false))
            {
                if (element[field.Name] is XmlElement child)
                {
                    field.SetValue(value, ReadValue(child, field.FieldType));
                }
            }
            return value;
        }

        /// <summary>
        /// Public instance fields, most derived first; a hidden field is left out, and so are
        /// delegates and commands.
        /// </summary>
        private static IEnumerable<FieldInfo> Fields(Type type, bool excludeMarked)
        {
            HashSet<string> names = new HashSet<string>();
            for (Type t = type; t != null && t != typeof(BaseNode); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType) && !typeof(ICommand).IsAssignableFrom(field.FieldType)
                        && names.Add(field.Name) && !(excludeMarked && field.IsDefined(typeof(CloneExcludeAttribute), true)))
                    {
                        yield return field;
                    }
                }
            }
        }

        private static TypeConverter Converter(Type type)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(type);
            return converter.CanConvertFrom(typeof(string)) && converter.CanConvertTo(typeof(string)) ? converter : null;
        }

        private static Type ItemType(Type listType)
        {
            return listType.GetElementType() ?? listType.GetInterface("IList`1")?.GetGenericArguments()[0] ?? typeof(object);
        }

        /// <summary>
        /// Resolves "FullName, AssemblyName", falling back to the assemblies already loaded.
        /// </summary>
        private static Type FindType(string name)
        {
            string fullName = name.Substring(0, name.LastIndexOf(','));
            return Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
        }

        private static XmlElement AddChild(XmlElement parent, string name)
        {
            return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
        }
    }
}
