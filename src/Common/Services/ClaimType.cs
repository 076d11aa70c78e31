/*
 * Describes a claim type for XML serialization: its identity, display text, value type, flags, and
 * the set of allowed values. Allowed values arrive as raw XML in PossibleValuesXml. The first read
 * of PossibleValues parses that XML into a PossibleClaimValuesType, whose single Item is a string,
 * unsigned integer or integer list, or any other element. ClaimValueItemBaseType is the shared
 * base for those list items. RequredAttributes holds a fixed list of directory attribute names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    [XmlRootAttribute( "ClaimType", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
    public class ClaimType
    {
        #region Construction

        public ClaimType()
        {
            // XmlSerializer does not set attributes that are absent, so a claim whose XML lacks
            // valueType keeps Unknown.
            ClaimValueType = ClaimValueType.Unknown;
        }
        #endregion

        #region Public properties
        [XmlAttribute( "guid" )]
        public Guid Guid
        {
            get;
            set;
        }

        [XmlElementAttribute( "DisplayName" )]
        public string DisplayName
        {
            get;
            set;
        }

        [XmlElementAttribute( "Description" )]
        public string Description
        {
            get;
            set;
        }

        [XmlElementAttribute( "Cn" )]
        public string Cn
        {
            // AccessRuleContextHelper keys claims by this value, ignoring case.
            get;
            set;
        }

        [XmlIgnore]
        public HashSet<string> AppliesTo
        {
            get
            {
                // Getter-only over a case-insensitive set. Callers fill it through the returned
                // set, and XmlIgnore keeps it out of the XML.
                return _appliesTo;
            }
        }

        [XmlIgnore]
        public string AttributeSource
        {
            get;
            set;
        }

        [XmlIgnore]
        public string ClaimSourceType
        {
            get;
            set;
        }

        [XmlAttribute( "valueType" )]
        public ClaimValueType ClaimValueType
        {
            get;
            set;
        }

        [XmlAttribute( "singleValued" )]
        public bool IsSingleValued
        {
            get;
            set;
        }

        [XmlElement( "PossibleValues" )]
        public string PossibleValuesXml
        {
            get;
            set;
        }

        [XmlIgnore]
        public PossibleClaimValuesType PossibleValues
        {
            get
            {
                // Parsed on first read and cached, so changes to PossibleValuesXml after a
                // successful parse are not reflected. A null or empty string yields null on every
                // read.
                if ( _possibleValues == null && !string.IsNullOrEmpty( PossibleValuesXml ) )
                {
                    _possibleValues = PossibleClaimValuesType.FromXml( PossibleValuesXml );
                }
                return _possibleValues;
            }
        }

        [XmlAttribute( "restrictedValues" )]
        public bool ValueIsRestricted
        {
            get;
            set;
        }

        [XmlAttribute( "appliesToFlags" )]
        public ClaimTypeAppliesToClass Flags
        {
            get;
            set;
        }

        [XmlIgnore]
        public static string[] RequredAttributes
        {
            get
            {
                // Builds a new array on every call, so a caller's changes do not affect other
                // callers.
                return new string[] {
                    "objectGUID",
                    "displayName",
                    "name",
                    "cn",
                    "description",
                    "msDS-ClaimTypeAppliesToClass",
                    "msDS-ClaimSourceType",
                    "msDS-ClaimIsSingleValued",
                    "msDS-ClaimAttributeSource",
                    "msDS-ClaimIsValueSpaceRestricted",
                    "msDS-ClaimPossibleValues",
                    "msDS-ClaimValueType"
                };
            }
        }
        #endregion Public properties

        #region Private Fields

        private readonly HashSet<string> _appliesTo = new HashSet<string>( StringComparer.OrdinalIgnoreCase );
        private PossibleClaimValuesType _possibleValues;
        #endregion
    }

    #region PossibleValues

    [System.Serializable()]
    [System.Xml.Serialization.XmlType( Namespace = "http://schemas.microsoft.com/2010/08/ActiveDirectory/PossibleValues" )]
    [System.Xml.Serialization.XmlRootAttribute( "PossibleClaimValues", Namespace = "http://schemas.microsoft.com/2010/08/ActiveDirectory/PossibleValues", IsNullable = false )]
    public class PossibleClaimValuesType
    {
        #region Public properties
        /// <summary>
        /// The three XmlElement mappings bind the known list elements to their types. XmlAnyElement
        /// captures any other element as an XmlElement.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        [System.Xml.Serialization.XmlElementAttribute( "StringList", typeof( StringListType ) )]
        [System.Xml.Serialization.XmlElementAttribute( "UnsignedIntegerList", typeof( UnsignedIntegerListType ) )]
        [System.Xml.Serialization.XmlElementAttribute( "IntegerList", typeof( IntegerListType ) )]
        public object Item
        {
            get;
            set;
        }
        #endregion

        #region Public methods
        public static PossibleClaimValuesType FromXml( string xml )
        {
            using ( StringReader reader = new StringReader( xml ) )
            {
                // Deserialize throws InvalidOperationException when the XML does not match the
                // expected root and namespace.
                return (PossibleClaimValuesType)Serializer.Deserialize( reader );
            }
        }
        #endregion Public methods

        #region Private properties
        private static XmlSerializer Serializer
        {
            get
            {
                // Created on first use and then shared by every later FromXml call.
                if ( _serializer == null )
                    _serializer = new XmlSerializer( typeof( PossibleClaimValuesType ) );
                return _serializer;
            }
        }
        #endregion Private properties

        #region Private fields
        private static XmlSerializer _serializer;
        #endregion Private fields
    }

    /// <summary>
    /// XmlInclude registers the three derived item types so the serializer can read and write them
    /// through this base.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlInclude( typeof( StringItemType ) )]
    [System.Xml.Serialization.XmlInclude( typeof( UnsignedIntegerItemType ) )]
    [System.Xml.Serialization.XmlInclude( typeof( IntegerItemType ) )]
    [System.Xml.Serialization.XmlType( Namespace = "http://schemas.microsoft.com/2010/08/ActiveDirectory/PossibleValues" )]
    public abstract class ClaimValueItemBaseType
    {
        public string ValueGUID
        {
            get;
            set;
        }

        public string ValueDisplayName
        {
            get;
            set;
        }

        public string ValueDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Collects child elements that do not map to the three value properties.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public XmlElement[] Any
        {
            get;
            set;
        }
    }
    #endregion PossibleValues
}
