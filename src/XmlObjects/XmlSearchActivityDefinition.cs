using System.Xml;
using System.Xml.Serialization;

using ActiveRoles.Common.Services;
using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.XmlObjects
{
/// <summary>
/// Represents a search activity definition
/// </summary>
[XmlRoot ("SearchActivityDefinition", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlSearchActivityDefinition
{
	/// <seealso cref="SearchActivityDefinition.Name"/>
	[XmlAttribute ("name")]
	public string Name;

	/// <seealso cref="SearchActivityDefinition.Description"/>
	[XmlElement ("Description")]
	public string Description;

	/// <summary>
	/// Represents the scope and filter of the search activity definition
	/// </summary>
	[XmlElement ("ScopeAndFilter")]
	public XmlSearchActivityOptions ScopeAndFilter;

	/// <seealso cref="SearchActivityDefinition.AdditionalParameters"/>
	[XmlElement ("AdditionalParameters")]
	public SearchActivityAdditionalParameters AdditionalParameters;
}

/// <summary>
/// Contains the general parameters of a search activity definition
/// </summary>
public class SearchActivityAdditionalParameters : ActivitySettings
{
	/// <seealso cref="SearchActivityDefinition.HasFoundObjectsLimit"/>
	[XmlElement ("HasFoundObjectsLimit")]
	public bool HasFoundObjectsLimit { get; set; }

	/// <seealso cref="SearchActivityDefinition.FoundObjectsLimit"/>
	[XmlElement ("FoundObjectsLimit")]
	public int FoundObjectsLimit { get; set; }

	/// <summary>
	/// Parameterless constructor required by XmlSerializer.
	/// </summary>
	public SearchActivityAdditionalParameters ()
	{
	}

	/// <summary>
	/// The base copy constructor copies the inherited ActivitySettings before the limit fields
	/// below are copied.
	/// </summary>
	public SearchActivityAdditionalParameters
		(SearchActivityAdditionalParameters obj) : base (obj)
	{
		// FoundObjectsLimit is copied even when HasFoundObjectsLimit is false, so a stale limit
		// survives the copy.
		HasFoundObjectsLimit = obj.HasFoundObjectsLimit;
		FoundObjectsLimit    = obj.FoundObjectsLimit;
	}

	/// <summary>
	/// Overridden so that cloning through the base type yields this derived type with its limit
	/// fields intact.
	/// </summary>
	public override object Clone ()
	{
		return new SearchActivityAdditionalParameters (this);
	}
}
}
