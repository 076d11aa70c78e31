/*
 * Wraps claim possible-value lists for XML serialization in one shared namespace, with one class
 * each for unsigned integers, signed integers and strings. Each class holds a typed Item array and
 * exposes it through IClaimValueListType.Items as base-typed items. Callers can then enumerate any
 * list without knowing its value type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services
{
    [Serializable]
    [XmlType(Namespace = "http://schemas.microsoft.com/2010/08/ActiveDirectory/PossibleValues")]
    [CLSCompliant(false)]
    public class UnsignedIntegerListType : IClaimValueListType
    {
        /// <summary>
        /// XmlElement makes each array entry a repeated Item element directly under the list, with
        /// no wrapping array element.
        /// </summary>
        [XmlElement("Item")]
        public UnsignedIntegerItemType[] Item { get; set; }

        IEnumerable<ClaimValueItemBaseType> IClaimValueListType.Items
        {
            // Array covariance lets the typed array serve as the base-type sequence without
            // copying; a null Item yields null, not an empty sequence.
            get { return Item; }
        }
    }

    [Serializable]
    [XmlType(Namespace = "http://schemas.microsoft.com/2010/08/ActiveDirectory/PossibleValues")]
    public class IntegerListType : IClaimValueListType
    {
        [XmlElement("Item")]
        public IntegerItemType[] Item { get; set; }

        IEnumerable<ClaimValueItemBaseType> IClaimValueListType.Items
        {
            get { return Item; }
        }
    }

    [Serializable]
    [XmlType(Namespace = "http://schemas.microsoft.com/2010/08/ActiveDirectory/PossibleValues")]
    public class StringListType : IClaimValueListType
    {
        [XmlElement("Item")]
        public StringItemType[] Item { get; set; }

        IEnumerable<ClaimValueItemBaseType> IClaimValueListType.Items
        {
            get { return Item; }
        }
    }
}
