/*
 * Defines the XML shapes of the options that can make up a search activity's scope and filter:
 * container level, managed resources, group membership, Exchange storage and recipients, inactive
 * accounts, groups, computers, printers, an ASQ attribute and users about to expire. Each class is
 * a plain holder that XmlSerializer reads and writes. XmlSearchActivityOptions, at the end,
 * collects one instance of each into named child elements. It adds a search filter, a type, a
 * FindIn token list and a FindAndCheckCategory that starts as AllAD. Five of the classes have a
 * copy constructor that assigns every member from another instance, next to the parameterless
 * constructor the serializer needs.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using ActiveRoles.Common.Services;
using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.XmlObjects
{
/// <summary>
/// XmlRoot names the element only when this class is serialized on its own. Inside
/// XmlSearchActivityOptions the property's XmlElement name is used instead.
/// </summary>
[XmlRoot ("ContainerScope", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlSearchActivityOptionsContainerScope
{
	/// <seealso cref="SearchActivityOptions.ContainerScope" />
	[XmlAttribute ("SearchLevel")]
	public SearchLevel SearchLevel { get; set; }
}

/// <summary>
/// Flags is written as the enum's member name in an attribute. An attribute value that names no
/// member makes deserialization throw.
/// </summary>
[XmlRoot ("ManagedResourcesScope", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlSearchActivityOptionsManagedResourcesScope
{
	/// <seealso cref="SearchActivityOptions.ManagedResourcesScope" />
	[XmlAttribute ("Flags")]
	public ManagedResourcesFlags Flags { get; set; }
}

/// <summary>
/// The class has only the implicit constructor, so duplicating it means assigning Flags by hand.
/// </summary>
[XmlRoot ("GroupForMembersScope", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlSearchActivityOptionsGroupForMembersScope
{
	/// <seealso cref="SearchActivityOptions.GroupForMembersScope" />
	[XmlAttribute ("Flags")]
	public GroupForMembersFlags Flags { get; set; }
}

/// <summary>
/// Unlike its neighbours, this class writes its three values as child elements rather than
/// attributes. Server and Store are read and written as GUID text.
/// </summary>
[XmlRoot ("ExchangeStorage", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlSearchActivityOptionsExchangeStorage
{
	/// <seealso cref="SearchActivityOptions.ExchangeStorage" />
	[XmlElement ("Type")]
	public ExchangeStorageType Type { get; set; }

	/// <seealso cref="SearchActivityOptions.ExchangeStorage" />
	[XmlElement ("Server")]
	public Guid Server { get; set; }

	/// <seealso cref="SearchActivityOptions.ExchangeStorage" />
	[XmlElement ("Store")]
	public Guid Store { get; set; }

	/// <summary>
	/// XmlSerializer needs this parameterless constructor to create the object. It leaves every
	/// member at its type default.
	/// </summary>
	public XmlSearchActivityOptionsExchangeStorage ()
	{
	}

	/// <summary>
	/// The members of obj are read directly, so a null argument throws NullReferenceException.
	/// </summary>
	public XmlSearchActivityOptionsExchangeStorage (XmlSearchActivityOptionsExchangeStorage obj)
	{
		Type   = obj.Type;
		// Server and Store are Guid values, so they are copied outright and the new object shares
		// nothing with obj through them.
		Server = obj.Server;
		Store  = obj.Store;
	}
}

/// <summary>
/// In XmlSearchActivityOptions this class is stored under the element name Exchange, not the
/// ExchangeGeneral root name given here.
/// </summary>
[XmlRoot ("ExchangeGeneral", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlSearchActivityOptionsExchangeGeneral
{
	/// <seealso cref="SearchActivityOptions.Exchange" />
	[XmlAttribute ("IsEnabled")]
	public bool IsEnabled { get; set; }

	/// <seealso cref="SearchActivityOptions.Exchange" />
	[XmlAttribute ("Flags")]
	public ExchangeRecipients Flags { get; set; }
}

[XmlRoot ("InactiveAccounts", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlSearchActivityOptionsInactiveAccounts
{
	/// <seealso cref="SearchActivityOptions.InactiveAccounts" />
	[XmlAttribute ("IsEnabled")]
	public bool IsEnabled { get; set; }

	/// <seealso cref="SearchActivityOptions.InactiveAccounts" />
	[XmlAttribute ("Flags")]
	public InactiveAccountFlags Flags { get; set; }

	/// <seealso cref="SearchActivityOptions.InactiveAccounts" />
	[XmlAttribute ("DaysSinceAccountExpiration")]
	public int DaysSinceAccountExpiration { get; set; }

	/// <seealso cref="SearchActivityOptions.InactiveAccounts" />
	[XmlAttribute ("DaysSincePasswordChange")]
	public int DaysSincePasswordChange { get; set; }

	/// <seealso cref="SearchActivityOptions.InactiveAccounts" />
	[XmlAttribute ("DaysSinceLastLogon")]
	public int DaysSinceLastLogon { get; set; }

	/// <summary>
	/// The serializer runs this constructor before it reads attributes, so any attribute missing
	/// from the document keeps the default set here. For example, a document with only
	/// IsEnabled="true" ends up with DaysSinceLastLogon 120, DaysSinceAccountExpiration 30 and
	/// DaysSincePasswordChange 120.
	/// </summary>
	public XmlSearchActivityOptionsInactiveAccounts ()
	{
		// Specify default values
		IsEnabled = false;
		// Flags starts as InactiveAccountFlags.All rather than at the enum's default value.
		Flags = InactiveAccountFlags.All;
		DaysSinceLastLogon = 120;
		DaysSinceAccountExpiration = 30;
		DaysSincePasswordChange = 120;
	}

	/// <summary>
	/// This constructor applies none of the defaults above, so the result matches obj in all five
	/// settings.
	/// </summary>
	public XmlSearchActivityOptionsInactiveAccounts (XmlSearchActivityOptionsInactiveAccounts obj)
	{
		IsEnabled = obj.IsEnabled;
		Flags = obj.Flags;
		DaysSinceAccountExpiration = obj.DaysSinceAccountExpiration;
		DaysSincePasswordChange = obj.DaysSincePasswordChange;
		DaysSinceLastLogon = obj.DaysSinceLastLogon;
	}
}

/// <summary>
/// IsEnabled and Flags are attributes, while Keywords is a child element that stays null when it is
/// absent.
/// </summary>
[XmlRoot ("Groups", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlSearchActivityOptionsGroup
{
	/// <seealso cref="SearchActivityOptions.Groups" />
	[XmlAttribute ("IsEnabled")]
	public bool IsEnabled { get; set; }

	/// <seealso cref="SearchActivityOptions.Groups" />
	[XmlAttribute ("Flags")]
	public GroupFlags Flags { get; set; }

	/// <seealso cref="SearchActivityOptions.Groups" />
	[XmlElement ("Keywords")]
	public string Keywords { get; set; }
}

/// <summary>
/// Role is written as a child element, not as an attribute.
/// </summary>
[XmlRoot ("Computers", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlSearchActivityOptionsComputers
{
	/// <seealso cref="SearchActivityOptions.Computers" />
	[XmlElement ("Role")]
	public ComputerRole Role { get; set; }
}

/// <summary>
/// Model is the only child element here. Caps, PaperSize, Resolution and Speed are attributes, and
/// Speed reads as 0 when its attribute is missing.
/// </summary>
[XmlRoot ("Printers", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlSearchActivityOptionsPrinters
{
	/// <seealso cref="SearchActivityOptions.Printers" />
	[XmlElement ("Model")]
	public string Model { get; set; }

	/// <seealso cref="SearchActivityOptions.Printers" />
	[XmlAttribute ("Caps")]
	public PrinterCaps Caps { get; set; }

	/// <seealso cref="SearchActivityOptions.Printers" />
	[XmlAttribute ("PaperSize")]
	public string PaperSize { get; set; }

	/// <seealso cref="SearchActivityOptions.Printers" />
	[XmlAttribute ("Resolution")]
	public string Resolution { get; set; }

	/// <seealso cref="SearchActivityOptions.Printers" />
	[XmlAttribute ("Speed")]
	public int Speed { get; set; }

	public XmlSearchActivityOptionsPrinters ()
	{
	}

	/// <summary>
	/// The string members are shared by reference. Strings are immutable, so neither copy can
	/// change the other through them.
	/// </summary>
	public XmlSearchActivityOptionsPrinters (XmlSearchActivityOptionsPrinters obj)
	{
		Model       = obj.Model;
		Caps        = obj.Caps;
		PaperSize   = obj.PaperSize;
		Resolution  = obj.Resolution;
		Speed       = obj.Speed;
	}
}

/// <summary>
/// Attribute is a public field rather than a property. XmlSerializer treats both alike and writes
/// it as the Attribute XML attribute.
/// </summary>
[XmlRoot ("ASQ", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlSearchActivityOptionsASQ
{
	/// <seealso cref="SearchActivityOptions.ASQ" />
	[XmlAttribute ("Attribute")]
	public string Attribute;

	public XmlSearchActivityOptionsASQ ()
	{
	}

	/// <summary>
	/// This constructor copies the single Attribute string, and obj must not be null.
	/// </summary>
	public XmlSearchActivityOptionsASQ (XmlSearchActivityOptionsASQ obj)
	{
		Attribute = obj.Attribute;
	}
}

/// <summary>
/// IsEnabled and DaysUntilUserExpiration are both written as attributes of the UsersGoingToExpire
/// element.
/// </summary>
[XmlRoot ("UsersGoingToExpire", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlSearchActivityOptionsUsersGoingToExpire
{
	/// <seealso cref="SearchActivityOptions.UsersGoingToExpire" />
	[XmlAttribute ("IsEnabled")]
	public bool IsEnabled { get; set; }

	/// <seealso cref="SearchActivityOptions.UsersGoingToExpire" />
	[XmlAttribute ("DaysUntilUserExpiration")]
	public int DaysUntilUserExpiration { get; set; }

	/// <summary>
	/// Because this constructor runs before deserialization, a document without
	/// DaysUntilUserExpiration still yields 5 days.
	/// </summary>
	public XmlSearchActivityOptionsUsersGoingToExpire ()
	{
		// Specify default values
		IsEnabled = false;
		DaysUntilUserExpiration = 5;
	}

	/// <summary>
	/// This constructor copies both settings as they stand, including an IsEnabled of false, and
	/// applies no defaults.
	/// </summary>
	public XmlSearchActivityOptionsUsersGoingToExpire (XmlSearchActivityOptionsUsersGoingToExpire obj)
	{
		IsEnabled = obj.IsEnabled;
		DaysUntilUserExpiration = obj.DaysUntilUserExpiration;
	}
}

/// <summary>
/// Represents the options of a search activity definition pertaining to its scope and/or filter
/// </summary>
[XmlRoot ("SearchActivityOptions", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlSearchActivityOptions
{
	/// <seealso cref="SearchActivityOptions.SearchFilter"/>
	[XmlElement ("SearchFilter")]
	public AdvancedConditionOperationFilter SearchFilter;

	/// <seealso cref="SearchActivityOptions.Type"/>
	[XmlAttribute ("Type")]
	public SearchActivityType Type { get; set; }

	/// <seealso cref="SearchActivityOptions.FindIn"/>
	[XmlArray ("FindIn")]
	[XmlArrayItem ("Object")]
	public ArsToken[] FindIn { get; set; }

	/// <seealso cref="SearchActivityOptions.ContainerScope" />
	[XmlElement ("ContainerScope")]
	public XmlSearchActivityOptionsContainerScope ContainerScope { get; set; }

	/// <seealso cref="SearchActivityOptions.ManagedResourcesScope" />
	[XmlElement ("ManagedResourcesScope")]
	public XmlSearchActivityOptionsManagedResourcesScope ManagedResourcesScope { get; set; }

	/// <seealso cref="SearchActivityOptions.GroupForMembersScope" />
	[XmlElement ("GroupForMembersScope")]
	public XmlSearchActivityOptionsGroupForMembersScope GroupForMembersScope { get; set; }

	/// <seealso cref="SearchActivityOptions.ExchangeStorage" />
	[XmlElement ("ExchangeStorage")]
	public XmlSearchActivityOptionsExchangeStorage ExchangeStorage { get; set; }

	/// <seealso cref="SearchActivityOptions.Exchange" />
	[XmlElement ("Exchange")]
	public XmlSearchActivityOptionsExchangeGeneral Exchange { get; set; }

	/// <seealso cref="SearchActivityOptions.InactiveAccounts" />
	[XmlElement ("InactiveAccounts")]
	public XmlSearchActivityOptionsInactiveAccounts InactiveAccounts { get; set; }

	/// <seealso cref="SearchActivityOptions.Groups" />
	[XmlElement ("Groups")]
	public XmlSearchActivityOptionsGroup Groups { get; set; }

	/// <seealso cref="SearchActivityOptions.Computers" />
	[XmlElement ("Computers")]
	public XmlSearchActivityOptionsComputers Computers { get; set; }

	/// <seealso cref="SearchActivityOptions.Printers" />
	[XmlElement ("Printers")]
	public XmlSearchActivityOptionsPrinters Printers { get; set; }

	/// <seealso cref="SearchActivityOptions.ASQ" />
	[XmlElement ("ASQ")]
	public XmlSearchActivityOptionsASQ ASQ { get; set; }

	/// <seealso cref="SearchActivityOptions.UsersGoingToExpire" />
	[XmlElement ("UsersGoingToExpire")]
	public XmlSearchActivityOptionsUsersGoingToExpire UsersGoingToExpire { get; set; }

	/// <seealso cref="SearchActivityOptions.FindAndCheckCategory"/>
	[XmlElement ("FindAndCheckCategory")]
	public FindAndCheckCategory FindAndCheckCategory = FindAndCheckCategory.AllAD;
}
}
