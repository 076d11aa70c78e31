using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// One action of a deprovisioning policy, by its ID, with the lists it reports.
    /// </summary>
    public class DeprovisionAction
    {
        private readonly List<DeprovisionList> _lists = new List<DeprovisionList>();

        public DeprovisionAction()
        {
        }

        public DeprovisionAction(Int64 id)
        {
            ID = id;
        }

        [XmlAttribute("id")]
        public Int64 ID { get; set; }

        [XmlElement("list")]
        public List<DeprovisionList> Lists { get { return _lists; } }
    }

    /// <summary>
    /// The status of an activity as its stored XML name.
    /// </summary>
    public enum ArActivityStatus
    {
        [XmlEnum("none")]
        None = 0,
        [XmlEnum("success")]
        Success,
        [XmlEnum("error")]
        Error
    }
}
