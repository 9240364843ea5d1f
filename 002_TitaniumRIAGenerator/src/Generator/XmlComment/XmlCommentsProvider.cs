namespace Titanium.RIAGenerator.Generator.XmlComment
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// Manage the generation of the XML Comments
    /// </summary>
    public class XmlCommentsProvider
    {
        //XML file for this class
        private XElement comments;

        /// <summary>
        /// The file is path plus "\", the assembly's simple name and ".XML". For example "bin" and
        /// assembly "Shop" give "bin\Shop.XML". FileMode.Open throws if it is absent. It is only
        /// read, so a read-only file, or one another process holds open, still loads.
        /// </summary>
        public XmlCommentsProvider(Type classType, string path)
        {
            string file = string.Format(path +"\\{0}.XML", classType.Assembly.GetName().Name);

            using (var reader = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                comments = XElement.Load(reader);
            }
        }
       
        private XElement FindCommentElementByName(string name)
        {
            // Names are compared case-insensitively, and the first matching member wins.
            return comments.Descendants("member")
                           .Where(x => string.Compare(x.Attributes("name").FirstOrDefault().Value, name, true) == 0)
                           .FirstOrDefault();
        }

        /// <summary>
        /// Concatenates the child nodes and splits them on Environment.NewLine, dropping blank
        /// lines. Each line is trimmed and prefixed with "/// ". The final Trim removes the
        /// trailing newline.
        /// </summary>
        private string PrintInnerXml(XElement element)
        {
            string[] lines = element.Nodes()
                                    .Aggregate(string.Empty, (s, node) => s + node.ToString())
                                    .Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            var builder = new StringBuilder();

            foreach (string line in lines)
            {
                builder.AppendLine(line.Trim().Insert(0, "/// "));
            }

            return builder.ToString().Trim();
        }

        public string GetClassComments(Type classType)
        {
            // Type members are keyed "T:" plus the full name.
            var commentElement = FindCommentElementByName("T:" + classType.FullName);

            if (commentElement != null)
            {
                return PrintInnerXml(commentElement);
            }

            return null;
        }

        public string GetPropertyComments(PropertyDescriptor propertyDescriptor)
        {
            // Property members are keyed "P:", the component type's full name, a dot and the
            // property name, as in "P:Shop.Order.Total".
            var commentElement = FindCommentElementByName("P:" + propertyDescriptor.ComponentType.FullName + "." + propertyDescriptor.Name);

            if (commentElement != null)
            {
                return PrintInnerXml(commentElement);
            }

            return null;
        }
    }
}
