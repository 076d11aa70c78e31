using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// Matches any operation.
    /// </summary>
    [XmlType( "AnyOperation" )]
    public class AnyOperationFilter : OperationFilter
    {
        public AnyOperationFilter() {}

        public override string OperationType => OperationFilterType.AnyOperation;

        public override bool IsValid()
        {
            return true;
        }
    }

    /// <summary>
    /// Base of the filters for requests on objects of one class; valid once a class is set.
    /// </summary>
    public abstract class ObjectClassOperationFilter : OperationFilter, IOperationFilterObjectClass
    {
        private string _objectClass = string.Empty;

        protected ObjectClassOperationFilter() {}

        [XmlAttribute( "objectClass" )]
        public string ObjectClass
        {
            get
            {
                return _objectClass;
            }

            set
            {
                ExceptionHelpers.ThrowIfNull( value );
                _objectClass = value;
            }
        }

        public override bool IsValid()
        {
            return _objectClass != string.Empty;
        }
    }

    /// <summary>
    /// Filter for requests that create an object of a class.
    /// </summary>
    [XmlType( "CreateObject" )]
    public class CreateObjectOperationFilter : ObjectClassOperationFilter
    {
        public CreateObjectOperationFilter() {}

        public CreateObjectOperationFilter( string objectClass )
        {
            ObjectClass = objectClass;
        }

        public override string OperationType => OperationFilterType.CreateObject;
    }

    /// <summary>
    /// Filter for requests that delete an object of a class.
    /// </summary>
    [XmlType( "DeleteObject" )]
    public class DeleteObjectOperationFilter : ObjectClassOperationFilter
    {
        public DeleteObjectOperationFilter() {}

        public DeleteObjectOperationFilter( string objectClass )
        {
            ObjectClass = objectClass;
        }

        public override string OperationType => OperationFilterType.DeleteObject;
    }

    /// <summary>
    /// Filter for requests that move an object of a class.
    /// </summary>
    [XmlType( "MoveObject" )]
    public class MoveObjectOperationFilter : ObjectClassOperationFilter
    {
        public MoveObjectOperationFilter() {}

        public MoveObjectOperationFilter( string objectClass )
        {
            ObjectClass = objectClass;
        }

        public override string OperationType => OperationFilterType.MoveObject;
    }

    /// <summary>
    /// Filter for requests that change attributes of an object of a class; no attribute names
    /// means any attribute.
    /// </summary>
    [XmlType( "ModifyObject" )]
    public class ModifyObjectOperationFilter : ObjectClassOperationFilter, IOperationFilterAttributeNames
    {
        private readonly AttributeNameCollection _attributeNames = new AttributeNameCollection();

        public ModifyObjectOperationFilter() {}

        public ModifyObjectOperationFilter( string objectClass )
        {
            ObjectClass = objectClass;
        }

        [XmlArray( "AttributeNames" )]
        [XmlArrayItem( "Name" )]
        public AttributeNameCollection AttributeNames
        {
            get { return _attributeNames; }
        }

        public override string OperationType => OperationFilterType.ModifyObject;
    }

    /// <summary>
    /// Filter for requests that add members to or remove members from a group.
    /// </summary>
    [XmlType( "GroupMembershipChange" )]
    public class GroupMembershipChangeOperationFilter : OperationFilter
    {
        public GroupMembershipChangeOperationFilter() {}

        public override string OperationType => OperationFilterType.GroupMembershipChange;

        public override bool IsValid()
        {
            return true;
        }
    }

    /// <summary>
    /// Filter for requests in which users add themselves to or remove themselves from a group.
    /// </summary>
    [XmlType( "UserGroupMembershipChange" )]
    public class UserGroupMembershipChangeOperationFilter : OperationFilter
    {
        public UserGroupMembershipChangeOperationFilter() {}

        public override string OperationType => OperationFilterType.UserGroupMembershipChange;

        public override bool IsValid()
        {
            return true;
        }
    }

    /// <summary>
    /// Filter for requests that deprovision a user.
    /// </summary>
    public class UserDeprovisioningOperationFilter : OperationFilter, IOperationFilterObjectClass
    {
        public UserDeprovisioningOperationFilter()
        {
        }

        [XmlAttribute( "objectClass" )]
        public string ObjectClass
        {
            get
            {
                return m_objectClass;
            }

            set
            {
                ExceptionHelpers.ThrowIfNull( value );
                m_objectClass = value;
            }
        }

        public override string OperationType => OperationFilterType.UserDeprovisioning;

        public override bool IsValid()
        {
            // Only "user" and "inetOrgPerson" are valid, compared case-sensitively.
            return m_objectClass == "user" || m_objectClass == "inetOrgPerson";
        }

        private string m_objectClass = "user";
    }
}
