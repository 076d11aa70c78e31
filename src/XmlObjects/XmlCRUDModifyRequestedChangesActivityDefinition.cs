using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
	/// <summary>
	/// Holds the information about Modify Requested changes activity settings.
	/// </summary>
	[XmlRoot( "ModifyRequestedChangesActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
	public class XmlCRUDModifyRequestedChangesActivityDefinition : XmlCRUDActivityDefinition
	{
		/// <summary>
		/// Defines the objects new container.
		/// </summary>
        /// <remarks>
        /// <para>You can use this Element to specify the new container for the object targeted by the run time.
        /// Note that even if the object targeted by the run time is being added to this container,
        /// anything you specify as the 'ADHQ: AddedObject'.Parent will have an effect on the run time.</para>
        /// <para>This Element accepts the following argument:</para>
        /// <para>&lt;zero or more of Tokens&gt;  An expression that identifies the new parent container of the
        /// target object. Identify the container by its canonical path.</para>
        /// </remarks>
        [XmlElement( "ParentContainer" )]
		public XmlCRUDEntityDefinition ParentContainer;

		/// <summary>
		/// Collection of the attributes
		/// </summary>
		[XmlArray( "Attributes" )]
		[XmlArrayItem( "Attribute" )]
		public XmlCRUDAttributeDefinition[] Attributes;
	}
}
