/*
 * Defines typed claim value items (ulong, long, string) that share ClaimValueItemBaseType and
 * serialize into the possible-values XML namespace.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services
{
    [Serializable]
    [CLSCompliant(false)]
    [XmlType(Namespace = "http://schemas.microsoft.com/2010/08/ActiveDirectory/PossibleValues")]
    public class UnsignedIntegerItemType : ClaimValueItemBaseType
    {
        /// <summary>
        /// ulong is not CLS-compliant, so the property and its class carry this marking.
        /// </summary>
        [CLSCompliant(false)]
        public ulong Value { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://schemas.microsoft.com/2010/08/ActiveDirectory/PossibleValues")]
    public class IntegerItemType : ClaimValueItemBaseType
    {
        public long Value { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://schemas.microsoft.com/2010/08/ActiveDirectory/PossibleValues")]
    public class StringItemType : ClaimValueItemBaseType
    {
        /// <summary>
        /// Unlike the numeric items, the value may be null.
        /// </summary>
        public string Value { get; set; }
    }
}
