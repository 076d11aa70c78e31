/*
 * One attribute entry of a remediation: name, action and order are written as XML attributes, all
 * as strings, and Values as Value items inside a Values element.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    [Obsolete]
    public class AttestationAttribute
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("action")]
        public string Action { get; set; }

        [XmlAttribute("order")]
        public string Order { get; set; }

        [XmlArray("Values"), XmlArrayItem("Value")]
        public string[] Values { get; set; }
    }
}
