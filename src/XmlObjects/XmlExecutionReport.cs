using System.Xml.Serialization;


namespace ActiveRoles.XmlObjects
{
}
