using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
	/// <summary>
	/// Base group management activity provides common structure such as groups list and
	/// possibility to set flag determining whether the removal from group operation should be approved by manager.
	/// </summary>
	public abstract class XmlCRUDGroupManagementActivityDefinition : XmlCRUDActivityWithTargetDefinition
	{
        /// <summary>
        /// List of the groups.
        /// </summary>
        [XmlArray("Groups")]
        [XmlArrayItem("Group")]
        public XmlCRUDEntityDefinition[] Groups;
    }
}
