/*
 * Lists the Exchange storage scopes: any, a server, or a store.
 */
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    public enum ExchangeStorageType
    {
        Any,
        Server,
        Store,
    }
}
