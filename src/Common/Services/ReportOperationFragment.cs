using System;

using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// Represents a request fragment as reported by a workflow execution engine.
    /// </summary>
    public class ReportOperationFragment
    {
        /// <summary>
        /// Unique ID associated with the request fragment.
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// GUID of the request fragment, or for the request fragment corresponding to an activity,
        /// GUID of the activity instance that initiated the request that the fragment is part of;
        /// this member is typically populated for the beginning operation fragments, to allow
        /// for correlating with the subsequent ending fragments or fragments that are milestones
        /// for the beginning ones.
        /// </summary>
        public Guid Guid { get; set; }
        /// <summary>
        /// Optional: ID of the parent request fragment.
        /// </summary>
        public string ParentID { get; set; }
        /// <summary>
        /// Optional: type of the parent request fragment.
        /// </summary>
        public string ParentType { get; set; }
        /// <summary>
        /// Outer request type associated with the request fragment.
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Request status.
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// Timestamp indicating when the request fragment last changed state.
        /// </summary>
        public DateTime LastModified { get; set; }
        /// <summary>
        /// Additional information about who initiated the request.
        /// </summary>
        public InitiatorInformation Initiator { get; set; }
        /// <summary>
        /// Indicates whether the report fragment is saved as part of the execution report.
        /// </summary>
        public bool Saved { get; set; }
        /// <summary>
        /// Information about the original target object of the request.
        /// </summary>
        public ObjectInformation Target { get; set; }
        /// <summary>
        /// Additional information about linking to request targets.
        /// </summary>
        public LinkInformation[] TargetLinks { get; set; }
        /// <summary>
        /// Detailed information specifying the operation this request fragment corresponds to.
        /// </summary>
        public Request RequestFragment { get; set; }
        /// <summary>
        /// Collection of previous values of the target directory objects attributes relative
        /// to the request.
        /// </summary>
        public ArsAttributeCollection PreviousAttributes
        {
            get { return _previousAttributes; }
        }
        /// <summary>
        /// Builds the XML form. Array members are copied into new arrays, but Initiator and Target
        /// are assigned by reference and so are shared with the XML object.
        /// </summary>
        public XmlReportOperationFragment ToXmlObject()
        {
            XmlReportOperationFragment xmlFragment = new XmlReportOperationFragment();
            xmlFragment.Id = ID;
            // Guid.Empty is written as the all-zero string rather than omitted, so a fragment
            // whose Guid was never set still produces a Guid value.
            xmlFragment.Guid = Guid.ToString();
            xmlFragment.ParentId = ParentID;
            xmlFragment.ParentType = ParentType;
            xmlFragment.Type = Type;
            xmlFragment.Status = Status;
            xmlFragment.LastModified = LastModified;
            xmlFragment.Saved = Saved;
            xmlFragment.Initiator = Initiator;
            xmlFragment.Target = Target;
            if (TargetLinks != null)
            {
                // A fresh array is used so later changes to either array's slots do not show in
                // the other. The LinkInformation elements themselves stay shared.
                xmlFragment.TargetLinks = new LinkInformation[TargetLinks.Length];
                TargetLinks.CopyTo(xmlFragment.TargetLinks, 0);
            }
            if(RequestFragment != null)
            {
                // The Request is wrapped in an XmlOperationRequest. FromXmlObject reads it back
                // only when both the wrapper and its inner Request are present.
                xmlFragment.RequestFragment = new XmlOperationRequest();
                xmlFragment.RequestFragment.Request = RequestFragment.ToXmlObject();
            }
            // An empty collection leaves PreviousAttributes unset in the XML, rather than writing
            // an empty array.
            if (PreviousAttributes.Count > 0)
            {
                xmlFragment.PreviousAttributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(PreviousAttributes);
            }
            return xmlFragment;
        }
        /// <summary>
        /// Rebuilds a fragment from its XML form. xmlObject must not be null, because its members
        /// are read without a check.
        /// </summary>
        public static ReportOperationFragment FromXmlObject(XmlReportOperationFragment xmlObject)
        {
            ReportOperationFragment reportOperationFragment = new ReportOperationFragment();
            reportOperationFragment.ID = xmlObject.Id;
            reportOperationFragment.ParentID = xmlObject.ParentId;
            // A missing or unparsable Guid is swallowed and leaves Guid as Guid.Empty, so a bad
            // value never stops the rest of the fragment from loading.
            if (!String.IsNullOrEmpty(xmlObject.Guid))
            {
                try
                {
                    reportOperationFragment.Guid = new Guid(xmlObject.Guid);
                }
                catch (Exception)
                {
                }
            }
            reportOperationFragment.ParentType = xmlObject.ParentType;
            reportOperationFragment.Type = xmlObject.Type;
            reportOperationFragment.Status = xmlObject.Status;
            reportOperationFragment.LastModified = xmlObject.LastModified;
            reportOperationFragment.Saved = xmlObject.Saved;
            reportOperationFragment.Initiator = xmlObject.Initiator;
            reportOperationFragment.Target = xmlObject.Target;
            if (xmlObject.TargetLinks != null)
            {
                reportOperationFragment.TargetLinks = new LinkInformation[xmlObject.TargetLinks.Length];
                xmlObject.TargetLinks.CopyTo(reportOperationFragment.TargetLinks, 0);
            }
            if (xmlObject.RequestFragment != null && xmlObject.RequestFragment.Request != null)
            {
                reportOperationFragment.RequestFragment = Request.FromXmlObject(xmlObject.RequestFragment.Request);
            }
            // The result is passed in as the collection to fill, because PreviousAttributes has no
            // setter. This runs even when the XML array is null.
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(xmlObject.PreviousAttributes, reportOperationFragment.PreviousAttributes);
            return reportOperationFragment;
        }

        /// <summary>
        /// Created with the instance and never replaced, so PreviousAttributes is never null and
        /// callers may add to it directly.
        /// </summary>
        private readonly ArsAttributeCollection _previousAttributes = new SimpleArsAttributeCollection();
    }
}
