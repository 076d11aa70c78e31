/*
 * Declares a read-only sequence of claim value items for a claim value list.
 */
using System.Collections.Generic;

using System.Xml.Serialization;


namespace ActiveRoles.Common.Services
{
    public interface IClaimValueListType
    {
        IEnumerable<ClaimValueItemBaseType> Items { get; }
    }
}
