using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// Represents the information on an operation that subject
    /// to approval workflow execution.
    /// </summary>
    [XmlInclude( typeof(UnDeleteObjectOperationFilter) )]
    [XmlInclude( typeof(AdvancedConditionOperationFilter) )]
    [XmlInclude( typeof(CreateObjectOperationFilter) )]
    [XmlInclude( typeof(DeleteObjectOperationFilter) )]
    [XmlInclude( typeof(UserUnDeprovisionOperationFilter) )]
    [XmlInclude( typeof(UserDeprovisioningOperationFilter) )]
    [XmlInclude( typeof(ModifyObjectOperationFilter) )]
    [XmlInclude( typeof(MoveObjectOperationFilter) )]
    [XmlInclude( typeof(UserGroupMembershipChangeOperationFilter) )]
    [XmlInclude( typeof(AnyOperationFilter) )]
    [XmlInclude( typeof(GroupMembershipChangeOperationFilter) )]
    public abstract class OperationFilter
    {
        /// <summary>
        /// When overridden in a derived class, gets the type of requests that
        /// constitute the operation being targeted.
        /// </summary>
        
        public abstract string OperationType
        {
            get;
        }

        /// <summary>
        /// When overridden in a derived class, determines whether the operation
        /// filter definition is valid.
        /// </summary>
        /// <returns>
        /// True if the operation filter definition is valid or false otherwise.
        /// </returns>
        
        public abstract bool IsValid();

        /// <summary>
        /// Stored as the XML attribute policyCheckEnabled, and defaults to false when the attribute
        /// is absent.
        /// </summary>
        [XmlAttribute("policyCheckEnabled")]
        public bool PolicyCheckEnabled
        {
            get; set;
        }

        /// <summary>
        /// Protected so only the derived filter types listed in XmlInclude can be created; the
        /// serializer needs those includes to read and write the derived types through this base
        /// type.
        /// </summary>
        protected OperationFilter() {}
    }
}
