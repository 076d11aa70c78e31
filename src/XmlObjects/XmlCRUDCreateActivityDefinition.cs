using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
	/// <summary>
	/// Holds the information about Create Directory Object activity settings.
	/// </summary>
	[XmlRoot( "CreateActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
	public class XmlCRUDCreateActivityDefinition : XmlCRUDActivityDefinition
	{
		/// <summary>
		/// Object name
		/// </summary>
		[XmlArray( "ObjectName" )]
		public ArsToken[] ObjectName;

        /// <summary>
        /// LDAP Display Name of the class schema object class of the object to create.
        /// </summary>
        /// <remarks>
        /// <para>Attribute specifies LDAP Display Name of the class schema object class of the object to create.
        /// For example, for the user object class, the LDAP Display Name is <i>user</i>.</para>
        /// <para>You can express this Element for the LDAP Display Name of the class schema object class as follows:</para>
        /// <code>&lt;CreateActivityDefinition xmlns="urn:schemas-quest-com:ActiveRolesServer"
        ///    objectClass="user"&gt;...</code>
        /// </remarks>
        [XmlAttribute( "objectClass" )]
        public string ObjectClass;

        /// <summary>
		/// Parent container
		/// </summary>
		[XmlElement( "ParentContainer" )]
		public XmlCRUDEntityDefinition ParentContainer;

		/// <summary>
		/// Collection of the attributes
		/// </summary>
		[XmlArray( "Attributes" )]
		[XmlArrayItem( "Attribute" )]
		public XmlCRUDAttributeDefinition[] Attributes;

		/// <summary>
		/// Group options
		/// </summary>
		[XmlElement( "GroupOptions" )]
        public CreateGroupOptionsDefinition GroupOptions;
    }

    /// <summary>
    /// Contains settings for creating groups.
    /// </summary>
    public class CreateGroupOptionsDefinition
    {
        /// <summary>
        /// Gets or sets the scope of the group created by the activity.
        /// </summary>
        /// <value>
        /// <see cref="GroupScope"/> enum value that specifies scope of the group.
        /// </value>
        [XmlAttribute("Scope")]
        public GroupScope Scope { get; set; }

        /// <summary>
        /// Gets or sets the type of the group created by the activity.
        /// </summary>
        /// <value>
        /// <see cref="GroupType"/> enum value that specifies type of the group.
        /// </value>
        [XmlAttribute("Type")]
        public GroupType Type { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateGroupOptionsDefinition"/> class.
        /// </summary>
        public CreateGroupOptionsDefinition()
        {
            // These defaults apply whenever the GroupOptions element is present but leaves out its
            // Scope or Type attribute, because the serializer constructs the object first and only
            // overwrites the attributes that appear.
            Scope = GroupScope.Global;
            // When the attribute is absent the serializer keeps Security rather than the first
            // member of the enum.
            Type = GroupType.Security;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateGroupOptionsDefinition"/> class by using data from the specified
        /// <see cref="CreateGroupOptionsDefinition"/> instance.
        /// </summary>
        /// <param name="obj">A <see cref="CreateGroupOptionsDefinition"/> instance with which to populate the current instance.</param>
        public CreateGroupOptionsDefinition(CreateGroupOptionsDefinition obj)
        {
            // The copy expects a non-null source; both members are enums, so the copy shares no
            // state with the source.
            Scope = obj.Scope;
            Type = obj.Type;
        }
    }
}
