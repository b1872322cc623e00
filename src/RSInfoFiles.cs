using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace talnenor
{
    /// <summary>
    /// Info files (*.xml) of the items kept in a folder; each root element carries the item's id.
    /// </summary>
    public static class RSInfoFiles
    {
        public static List<XmlDocument> GetItems(string folder)
        {
            List<XmlDocument> items = new List<XmlDocument>();
            if (!Directory.Exists(folder))
                return items;
            foreach (string file in Directory.GetFiles(folder, "*.xml"))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                items.Add(doc);
            }
            return items;
        }
    }
}
