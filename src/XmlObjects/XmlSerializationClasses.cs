using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using ActiveRoles.Requests;
using ActiveRoles.Common.Services;
using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.XmlObjects
{
    /// <summary>XmlSerializable context used for access rule definitions.</summary>
    [XmlRoot("AccessRuleDefinitionContext", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlAccessRuleDefinitionContext
    {
        /// <summary> The DN of the forest. </summary>
        [XmlElement("ForestDn")]
        public string ForestDn;

        /// <summary> Gets the claim types to expose in the access rule(s). </summary>
        [XmlArray("Claims")]
        public List<ActiveRoles.Common.Services.ClaimType> Claims
        {
            get
            {
                return _claimTypes;
            }
        }

        /// <summary> Gets the directory attributes to expose in the access rule(s). </summary>
        [XmlArray("Attributes")]
        public List<AttributeSchemaEntry> Attributes
        {
            get
            {
                return _attributes;
            }
        }

        /// <summary> Serializes the access rule definition context. </summary>
        public string ToXml()
        {
            return Request.XmlSerializer.Serialize(this);
        }

        /// <summary> Deserializes the access rule definition context. </summary>
        public static XmlAccessRuleDefinitionContext FromXml(string xml)
        {
            // Returns null instead of throwing when the XML deserializes to some other type.
            if (xml == null) throw new ArgumentNullException("xml");

            return Request.XmlSerializer.Deserialize(typeof(XmlAccessRuleDefinitionContext), xml) as XmlAccessRuleDefinitionContext;
        }

        private readonly List<ActiveRoles.Common.Services.ClaimType> _claimTypes = new List<ActiveRoles.Common.Services.ClaimType>();
        private readonly List<AttributeSchemaEntry> _attributes = new List<AttributeSchemaEntry>();

    }

    public class AttributeSchemaEntry
    {
        public string Syntax;
        public string Name;
    }

    /// <summary>
    /// Specifies the definition of an approval, which is a complete set of parameters
    /// that define RFI-based approval where decisions to approve or reject requests are
    /// made by approvers.
    /// </summary>
    [XmlRoot("ApprovalDefinition")]
    public class XmlApprovalDefinition : XmlArsVersioningSupport
    {
        /// <summary>
        /// Uniquely identifies this approval object instance.
        /// </summary>
        [XmlAttribute("guid")]
        public Guid Guid;

        /// <summary>
        /// Describes the approval object instance within the Management UI infrastructure.
        /// </summary>
        [XmlAttribute("name")]
        public string Name;

        /// <summary>
        /// Contains annotations.
        /// </summary>
        [XmlAttribute("description")]
        public string Description;

        /// <summary>
        /// Contains user- and system-specific fixed parameters that are used when a request is submitted.
        /// </summary>
        /// <remarks>
        /// Also available in v6.8.
        /// </remarks>
        [XmlElement("RFIDefinition")]
        public ActiveRoles.Common.Services.Configuration.RFIReviewDefinition RFIDefinition;

        /// <summary>
        /// Defines the logic that determines the Active Directory accounts of impacted users,
        /// who are to make the decisions to approve or reject requests.
        /// </summary>
        [XmlArray("Approvers")]
        public ParticipantSelectionRuleCollection Approvers;

        /// <summary>
        /// Deifnes a collection of escalation level definitions that begin in the order they appear in the collection.
        /// </summary>
        [XmlArray("EscalationLevels")]
        public EscalationLevelDefinitionCollection EscalationLevels;

        /// <summary>Uniquely identifies the email configuration that applies when notifying users of request approval events.</summary>
        [XmlAttribute("mailConfiguration")]
        public string MailConfigurationGuidString;

        /// <summary>Contains a URL to the web interface that can be used to view and handle the requests</summary>
        [XmlAttribute("webInterfaceUrl")]
        public string WebInterfaceUrl;

        /// <summary>
        /// Contains a list of extended notifications, which are email messages that are sent
        /// to impacted users with informational messages that are triggered by request approval events.
        /// </summary>
        /// <remarks>Also available in v6.9.18.1</remarks>
        [XmlArray("Notifications")]
        public NotificationConfigurationCollection Notifications;
    }
}
