/*
 * Walks the SMO Server type's public properties by reflection and saves the resulting type tree as
 * an indented UTF-8 XML file. Main creates a root element named Server and calls AddChildren,
 * which recurses into properties whose type derives from SqlSmoObject. For collections deriving
 * from AbstractCollectionBase that have an integer indexer, it recurses into the indexer's item
 * type. CheckForParent writes to the console each visited type that has no Parent property.
 */
using System;
using System.Reflection;
using System.Text;
using System.Xml;
using Microsoft.SqlServer.Management.Smo;

namespace SmoHierarchy
{
    class Program
    {
        private static void CheckForParent(Type type)
        {
            PropertyInfo parentInfo = type.GetProperty("Parent");
            if (parentInfo == null)
            {
                Console.WriteLine("No parent " + type.Name);
            }
        }
        /// <summary>
        /// Appends the specified element's child properties to its self.
        /// </summary>
        /// <param name="e">The node to append more elements to.</param>
        /// <param name="type">Object to grab properties from.</param>
        private static void AddChildren(XmlElement e, Type type)
        {
            XmlDocument doc = e.OwnerDocument;
            foreach (PropertyInfo pInfo in type.GetProperties())
            {
                Type pType = pInfo.PropertyType;
                // Skipping Parent stops the walk from climbing back to the owning type and then
                // recursing down into it again.
                if (pInfo.Name == "Parent") continue;
                // does this property have another SMObject as a child
                if (pType.IsSubclassOf(typeof(SqlSmoObject)))
                {
                    CheckForParent(pType);
                    XmlElement child = (XmlElement)e.AppendChild(doc.CreateElement(pType.Name));
                    XmlAttribute attr = child.Attributes.Append(doc.CreateAttribute("name"));
                    attr.Value = pInfo.Name;
                    AddChildren(child, pType);
                }

                // or is this an iterator? 
                if (pType.IsSubclassOf(typeof(AbstractCollectionBase)))
                {
                    CheckForParent(pType);
                    // Only an indexer taking exactly one Int32 qualifies, so a collection with
                    // only a string-keyed indexer gets no element.
                    Type[] intsig = { typeof(Int32) };
                    PropertyInfo index = pType.GetProperty("Item", intsig);
                    
                    // if there is an item iterator, print it. otherwise, iterating is not supported.
                    if (index != null)
                    {
                        // Generic type names end in a backtick and arity, so "List`1" becomes
                        // "List". A backtick is not a legal XML name character, and CreateElement
                        // would reject it.
                        XmlElement iter = (XmlElement)e.AppendChild(doc.CreateElement(pType.Name.Split('`')[0]));
                        XmlAttribute attr = iter.Attributes.Append(doc.CreateAttribute("name"));
                        attr.Value = pInfo.Name;

                        // The item type's element is nested under the collection element, and iter
                        // is reassigned so its children go beneath the item element.
                        iter = (XmlElement)iter.AppendChild(doc.CreateElement(index.PropertyType.Name));
                        AddChildren(iter, index.PropertyType);
                        CheckForParent(index.PropertyType);
                    }
                }
            }
        }
        static void Main(string[] args)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement rootElem = (XmlElement)doc.AppendChild(doc.CreateElement("Server"));
            Type type = typeof(Server);
            AddChildren(rootElem, type);

            // The relative path writes into the current working directory.
            XmlTextWriter xmlTextWriter = new XmlTextWriter("SmoHierarchy.xml", Encoding.UTF8);
            xmlTextWriter.Formatting = Formatting.Indented;
            doc.Save(xmlTextWriter);
            xmlTextWriter.Close();
        }
    }
}
