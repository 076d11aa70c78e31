/*
 * Serializes report operation fragments as repeated Operation elements with no wrapping element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [XmlInclude(typeof(XmlReportOperationFragment))]
    public class XmlReportOperationFragmentCollection
    {
        [XmlElement("Operation")]
        public List<XmlReportOperationFragment> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Never null, so deserialization adds items to this list even though Items has no setter.
        /// </summary>
        private readonly List<XmlReportOperationFragment> _items = new List<XmlReportOperationFragment>();
    }
}
