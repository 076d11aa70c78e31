/*
 * Holds the remediation action string and its attribute list for the XML; the constructor starts
 * Attributes from EmptyArray instead of leaving it null.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    [Obsolete]
    public class AttestationRemediation
    {
        public AttestationRemediation()
        {
            Attributes = EmptyArray<AttestationAttribute>.Instance;
        }

        [XmlAttribute("action")]
        public String Action { get; set; }

        [XmlArray("Attributes"), XmlArrayItem("Attribute")]
        public AttestationAttribute[] Attributes { get; set; }
    }
}
