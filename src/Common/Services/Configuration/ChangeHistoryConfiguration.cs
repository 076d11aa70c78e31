using System;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// Represents the settings associated with the change history service.
    /// </summary>
	[XmlRoot("ChangeHistoryConfiguration", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
	public class ChangeHistoryConfiguration
	{
        /// <summary>
        /// Collects unknown child elements so they survive a load and save round trip without being
        /// lost.
        /// </summary>
        [XmlAnyElement]
        public XElement[] Extensions;
        
        /// <summary>
        /// Gets or sets the operation tracking retention mode. For internal use only.
        /// </summary>
        /// <value>The operation tracking retention mode.</value>
		[XmlElement("TrackingRetentionMode")]
		public Int32 TrackingRetentionModeValue { get; set; }
        /// <summary>
        /// Gets or sets the operation tracking retention mode.
        /// </summary>
        /// <value>The operation tracking retention mode.</value>
		[XmlIgnore]
		public OperationTrackingRetentionMode TrackingRetentionMode
		{
			// The cast does not validate, so an undefined value comes back as a plain number of
			// the enum type.
			get { return (OperationTrackingRetentionMode)this.TrackingRetentionModeValue; }
			set { this.TrackingRetentionModeValue = (Int32)value; }
		}

        /// <summary>
        /// Gets or sets the operation tracking retention period in days.
        /// </summary>
        /// <value>The operation tracking retention period in days.</value>
		[XmlElement("TrackingRetentionDays")]
		public Int32 TrackingRetentionDays { get; set; }

        /// <summary>
        /// Gets or sets the operation tracking retention request count.
        /// </summary>
        /// <value>The operation tracking retention request count.</value>
		[XmlElement("TrackingRetentionRequestCount")]
		public Int32 TrackingRetentionRequestCount { get; set; }
	}
}
