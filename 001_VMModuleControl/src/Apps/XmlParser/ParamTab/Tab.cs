/*
 * One parameter page, holding its categories in document order.
 */
using System.Collections.Generic;
using System.Xml;
using Dorderix.Xml;

namespace Apps.XmlParser.ParamTab
{
    /// <summary>
    /// A page of parameter groups, built from its &lt;Category&gt; children.
    /// </summary>
    public class Tab : BaseNode
    {
        public string Name;

        public string NameA
        {
            get { return Name; }
        }

        public List<Category> Categorys { get; } = new List<Category>();

        public override BaseNode Init(XmlNode node)
        {
            // BaseNode fills Name from a Name child or attribute; Categorys is a property, so
            // reflection leaves it for the loop below.
            base.Init(node);
            // Only direct Category children are read; other elements are ignored.
            foreach (XmlElement element in node.SelectNodes("Category"))
            {
                Categorys.Add((Category)new Category().Init(element));
            }
            return this;
        }
    }
}
