using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// Represents an operation code of a request to undelete a directory object
    /// such as user or group.
    /// </summary>
    [XmlType( "UnDeleteObject" )]
    public class UnDeleteObjectOperationFilter : OperationFilter, IOperationFilterObjectClass
    {
        /// <summary>
        /// Starts empty, so a filter made with the parameterless constructor is invalid until an
        /// object class is set.
        /// </summary>
        private string _objectClass = string.Empty;

        public UnDeleteObjectOperationFilter() {}

        public UnDeleteObjectOperationFilter( string objectClass )
        {
            ObjectClass = objectClass;
        }

        /// <summary>
        /// Gets or sets the object class of a directory object subject to UnDelete operation.
        /// </summary>
        [XmlAttribute( "objectClass" )]
        public string ObjectClass
        {
            get
            {
                return _objectClass;
            }

            set
            {
                // Null is rejected so that IsValid can compare against string.Empty without a null
                // check.
                ExceptionHelpers.ThrowIfNull( value );
                _objectClass = value;
            }
        }

        public override string OperationType => "UnDeleteObject";

        public override bool IsValid()
        {
            // Any non-empty class is accepted; the value itself is not checked.
            return _objectClass != string.Empty;
        }
    }
}
