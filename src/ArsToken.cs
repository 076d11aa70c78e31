using System.Xml.Serialization;

namespace ActiveRoles
{
    /// <summary>
    /// The kind of value a token stands for.
    /// </summary>
    public enum ArsTokenType
    {
        String = 0,
        RequestTarget = 1,
        RequestInitiator = 2,
        ReferencedUser = 3
    }

    /// <summary>
    /// One token of a condition operand or a definition: its kind and its text (a literal
    /// string, or the name of the property the token reads).
    /// </summary>
    [XmlRoot("Token", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class ArsToken
    {
        public ArsToken()
        {
        }

        [XmlAttribute("type")]
        public ArsTokenType Type;

        [XmlText]
        public string Value;

        public ArsTokenType GetTokenType()
        {
            return Type;
        }
    }
}
