/*
 * Keeps a saved object's attributes in a dictionary keyed by attribute name. It exposes them to
 * XmlSerializer as an array under the "Attributes" element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services
{
    // Represents the state of a deleted user or computer saved
    // as attribute name-value pairs for persistence in database.

    [XmlRoot( "userState", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
    public class UserState
    {
        [XmlArray( "Attributes" )]
        [XmlArrayItem( "Attribute" )]
        public ActiveRoles.XmlObjects.XmlArsAttribute[] Attributes
        {
            get
            {
                // Each read builds a new array in the dictionary's enumeration order. Changing the
                // array does not change the stored attributes.
                ActiveRoles.XmlObjects.XmlArsAttribute[] result = new ActiveRoles.XmlObjects.XmlArsAttribute[_attributes.Count];
                _attributes.Values.CopyTo( result, 0 );
                return result;
            }

            set
            {
                // The setter replaces all stored attributes. Two names the comparer treats as
                // equal make Add throw ArgumentException, and a null array throws when enumerated.
                _attributes.Clear();

                foreach ( ActiveRoles.XmlObjects.XmlArsAttribute attribute in value )
                {
                    _attributes.Add( attribute.Name, attribute );
                }
            }
        }

        /// <summary>
        /// Gives direct access to the live dictionary, so changes made through it appear in the
        /// next Attributes read.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, ActiveRoles.XmlObjects.XmlArsAttribute> AttributeCollection =>
            _attributes;

        // Use case-insensitive comparison of attribute names.
        private readonly Dictionary<string, ActiveRoles.XmlObjects.XmlArsAttribute> _attributes =
            new Dictionary<string, ActiveRoles.XmlObjects.XmlArsAttribute>(
            AttributeNameEqualityComparer.IgnoreCase );
    }
}
