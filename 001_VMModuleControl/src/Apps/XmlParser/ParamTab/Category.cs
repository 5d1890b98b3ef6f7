using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Dorderix.Xml;

namespace Apps.XmlParser.ParamTab
{
    /// <summary>
    /// A group of parameters. Each child element whose name is a parameter type of this namespace
    /// (Boolean, Integer, String) becomes an item; other children are skipped.
    /// </summary>
    public class Category : BaseNode
    {
        public string Name;

        public List<NameValueItem> ItemsA { get; } = new List<NameValueItem>();

        public override BaseNode Init(XmlNode node)
        {
            base.Init(node);
            foreach (XmlElement element in node.ChildNodes.OfType<XmlElement>())
            {
                System.Type type = typeof(Category).Assembly.GetType(typeof(Category).Namespace + "." + element.Name);
                if (type != null && type.IsSubclassOf(typeof(NameValueItem)))
                {
                    ItemsA.Add((NameValueItem)((NameValueItem)System.Activator.CreateInstance(type)).Init(element));
                }
            }
            return this;
        }
    }
}
