/*
 * Converts notification templates to and from XML with a Templates root holding Template elements,
 * each carrying an Id attribute and its text as CDATA. Saving folds the templates into one root
 * element and returns its string form. Loading parses with DTDs ignored and no resolver, then
 * reads the Template children of whatever root element it finds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ActiveRoles.Common.Services.Configuration
{
	public class NotificationTemplatesSerializer : INotificationTemplatesSerializer
	{
		public string SaveToXml(IEnumerable<NotificationTemplateInfo> templates)
		{
		    Func<XElement, NotificationTemplateInfo, XElement> aggregateFunction = (xelem, template) => {
		        var xtemplate = new XElement(TemplateTag, new XAttribute(Id, template.TemplateId), new XCData(template.Value));
		        xelem.Add(xtemplate);
		        return xelem;
		    };

		    var seedXElement = new XElement(TemplatesTag);
			return templates.Aggregate( seedXElement, aggregateFunction).ToString();
		}

		public List<NotificationTemplateInfo> LoadFromXml(string xmlTemplates)
		{
            // Null or empty input gives an empty list instead of a parse error.
            if(string.IsNullOrEmpty(xmlTemplates))
                return new List<NotificationTemplateInfo>();

            XDocument xTemplates;
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (var reader = XmlReader.Create(new StringReader(xmlTemplates), readerSettings))
                xTemplates = XDocument.Load(reader);
            var root = xTemplates.Root ?? new XElement(TemplatesTag);

		    // A Template without an Id gets the ValueNotSet placeholder as its id; the element's
		    // Value joins all descendant text, so CDATA and plain text both load.
		    var templates = root.Elements(TemplateTag)
		        .Select(xtemplate => new {xtemplate, attrId = xtemplate.Attribute(Id) ?? new XAttribute(Id, ValueNotSet)})
		        .Select(e => new NotificationTemplateInfo(e.attrId.Value, e.xtemplate.Value));
            
            return templates.ToList();
		}

		const string TemplateTag = "Template";
		const string TemplatesTag = "Templates";
		const string Id = "Id";
		const string ValueNotSet = "<not set>";
	}
}
