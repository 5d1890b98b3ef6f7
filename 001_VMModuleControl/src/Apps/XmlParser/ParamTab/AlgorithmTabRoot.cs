using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Dorderix.Xml;
using VMControls.BaseInterface;

namespace Apps.XmlParser.ParamTab
{
    /// <summary>
    /// The parameter tree of a module, read from the &lt;Tab&gt; children of the root element of the
    /// config's XmlPath file: &lt;Tab Name=".."&gt;&lt;Category Name=".."&gt;&lt;Integer Name=".."/&gt;...
    /// Item values come from and go to the config itself.
    /// </summary>
    public class AlgorithmTabRoot : BaseNode
    {
        public AlgorithmTabRoot(IParamsConfig paramsConfig)
        {
            UserStringData = paramsConfig;
            XmlDocument doc = new XmlDocument();
            doc.Load(paramsConfig.XmlPath);
            Init(doc.DocumentElement);
        }

        /// <summary>
        /// The module the parameters belong to.
        /// </summary>
        public object Owner { get; set; }

        public IParamsConfig UserStringData { get; }

        /// <summary>
        /// Set by the host to run the module once after parameters were written.
        /// </summary>
        public Action<NameValueItem> OnPreExecuteRun { get; set; }

        public List<Tab> Tabs { get; } = new List<Tab>();

        private IEnumerable<NameValueItem> Items
        {
            get { return Tabs.SelectMany(t => t.Categorys).SelectMany(c => c.ItemsA); }
        }

        public override BaseNode Init(XmlNode node)
        {
            base.Init(node);
            foreach (XmlElement element in node.SelectNodes("Tab"))
            {
                Tabs.Add((Tab)new Tab().Init(element));
            }
            foreach (NameValueItem item in Items)
            {
                item.Root = this;
            }
            return this;
        }

        /// <summary>
        /// The first parameter with that name, or null.
        /// </summary>
        public BaseNode FindBaseNodeByName(string name)
        {
            return Items.FirstOrDefault(i => i.Name == name);
        }
    }
}
