using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Apps.XmlParser
{
    /// <summary>
    /// A module's display description: every &lt;Object Name=".." Type=".."/&gt; element of the file,
    /// in document order. A missing file gives an empty list.
    /// </summary>
    public class ParamRoot
    {
        private readonly List<object> displayList = new List<object>();

        public ParamRoot(string path)
        {
            if (File.Exists(path))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                foreach (XmlElement element in doc.GetElementsByTagName("Object"))
                {
                    displayList.Add(new Object { Root = this }.Init(element));
                }
            }
        }

        /// <summary>
        /// The module whose values the objects show.
        /// </summary>
        public object Owner { get; set; }

        public IList<object> GetDisplayList()
        {
            return displayList;
        }
    }
}
