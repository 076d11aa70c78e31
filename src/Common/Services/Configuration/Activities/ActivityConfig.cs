using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

using ActiveRoles.Common.Services.Configuration.Activities;

namespace ActiveRoles.Common.Services.Configuration.Activities
{
	/// <summary>
	/// Provides basic data elements that define an Administration Service activity.
	/// </summary>
	[XmlRoot("ActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public abstract class ActivityDefinition
	{
		/// <summary>
		/// Serializes the activity definition into an XML string that represents
		/// the activity definition.
		/// </summary>
		public abstract string ToXml();

		/// <summary>
		/// A description of the Administration Service activity.
		/// </summary>
		[XmlElement("Description")]
		public string Description { get; set; }

		/// <summary>
		/// Initializes a new instance of the ActivityDefinition class.
		/// </summary>
		protected ActivityDefinition()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ActivityDefinition class
		/// with specific values of its properties.
		/// </summary>
		protected ActivityDefinition(ActivityDefinition definition)
		{
			// Only Description is copied; a derived class keeps its own fields when it chains to
			// this constructor.
			Description = definition.Description;
		}
	}

	/// <summary>
	/// Provides basic data elements that define a Create, Read, Update, and Delete (CRUD)
	/// activity performed by the Administration Service.
	/// </summary>
	public abstract class CRUDActivityDefinition : ActivityDefinition
	{
		/// <summary>
		/// Settings of the CRUD activity.
		/// </summary>
		public CRUDSettings Settings { get; set; }

		/// <summary>
		/// Initializes a new instance of the CRUDActivityDefinition class.
		/// </summary>
		protected CRUDActivityDefinition()
		{
			// Settings starts as an empty object so that PutToXmlObject and callers can use it
			// without a null check.
			Settings = new CRUDSettings();
		}

		/// <summary>
		/// Initializes a new instance of the CRUDActivityDefinition class
		/// from an XML data object that defines the CRUD activity.
		/// </summary>
		/// <param name="obj">An XML data object that defines Create, Read, Update, and Delete (CRUD) activity.</param>
		protected CRUDActivityDefinition(XmlCRUDActivityDefinition obj)
		{
			Description = obj.Description;
			// A missing Settings element comes back as defaults, so a round trip writes a Settings
			// element even if the source XML lacked one.
			Settings = (obj.Settings != null) ? obj.Settings : new CRUDSettings();
		}


		/// <summary>
		/// Stores the activity data into the specified XML data object.
		/// </summary>
		protected void PutToXmlObject(XmlCRUDActivityDefinition obj)
		{
			obj.Description = Description;
			// Settings is assigned, not copied, so the XML object and this definition share one
			// CRUDSettings instance.
			obj.Settings = Settings;
		}
	}
	/// <summary>
	/// Provides data elements that define a Create activity performed by
	/// the Administration Service.
	/// </summary>
	public class CRUDCreateActivityDefinition : CRUDActivityDefinition
	{
		/// <summary>
		/// The name of the object to create.
		/// </summary>
		public ArsToken[] ObjectName { get; set; }

		/// <summary>
		/// The object class of the object to create.
		/// </summary>
		public string ObjectClass { get; set; }

		/// <summary>
		/// The container in which to create the object.
		/// </summary>
		public CRUDEntityDefinition ParentContainer { get; set; }

		/// <summary>
		/// The attributes to set on the object to create.
		/// </summary>
		public List<CRUDAttributeDefinition> Attributes { get; set; }

		/// <summary>
		/// Options that apply when the object to create is a group.
		/// </summary>
		public CreateGroupOptionsDefinition GroupOptions { get; set; }

		/// <summary>
		/// Initializes a new instance of the CRUDCreateActivityDefinition class.
		/// </summary>
		public CRUDCreateActivityDefinition()
		{
			// The default constructor fills every reference member because ToXmlObject calls
			// ParentContainer.ToXmlObject and Attributes.Select without null checks.
			ParentContainer = new CRUDEntityDefinition();
			Attributes = new List<CRUDAttributeDefinition>();
			GroupOptions = new CreateGroupOptionsDefinition();
		}

		/// <summary>
		/// Initializes a new instance of the CRUDCreateActivityDefinition class
		/// with specific values of its properties taken from the specified
		/// XML data object that defines the Create activity.
		/// </summary>
		/// <param name="obj">An XML data object that defines the Create activity.</param>
		public CRUDCreateActivityDefinition(XmlCRUDCreateActivityDefinition obj)
			: base(obj)
		{
			// ObjectName is taken as the same array and is not replaced when null, unlike the
			// members that follow.
			ObjectName = obj.ObjectName;
			ObjectClass = obj.ObjectClass;
			ParentContainer = (obj.ParentContainer != null) ? new CRUDEntityDefinition(obj.ParentContainer) : new CRUDEntityDefinition();
			// If obj.Attributes is null, Select throws ArgumentNullException, so an XML object
			// without an Attributes array cannot be loaded here.
			Attributes = new List<CRUDAttributeDefinition>(
				obj.Attributes.Select<XmlCRUDAttributeDefinition, CRUDAttributeDefinition>(CRUDAttributeDefinition.FromXmlObject));
			// GroupOptions is shared with the XML object rather than converted, like Settings in
			// the base class.
			GroupOptions = (obj.GroupOptions != null) ? obj.GroupOptions : new CreateGroupOptionsDefinition();
		}

		/// <summary>
		/// Gets an XML data object that defines the Create activity.
		/// </summary>
		/// <returns>An XML data object that defines the Create activity.</returns>
		public XmlCRUDCreateActivityDefinition ToXmlObject()
		{
			XmlCRUDCreateActivityDefinition xmlObject = new XmlCRUDCreateActivityDefinition();
			// The base fields are written first; the order does not matter because every
			// assignment goes to a different member.
			PutToXmlObject(xmlObject);
			xmlObject.ObjectName = ObjectName;
			xmlObject.ObjectClass = ObjectClass;
			// Throws NullReferenceException if ParentContainer was set to null after construction.
			xmlObject.ParentContainer = ParentContainer.ToXmlObject();
			// A null entry in Attributes throws here; an empty list produces an empty array rather
			// than null.
			xmlObject.Attributes = Attributes.Select<CRUDAttributeDefinition, XmlCRUDAttributeDefinition>(item => item.ToXmlObject()).ToArray();
			xmlObject.GroupOptions = GroupOptions;
			return xmlObject;
		}

		/// <summary>
		/// Serializes the activity definition into an XML string that represents
		/// the activity definition.
		/// </summary>
		/// <returns>An XML string that represents the activity definition.</returns>
		public override string ToXml()
		{
			// The returned string comes from the shared Request.XmlSerializer, so its format is
			// whatever that serializer produces.
			return Request.XmlSerializer.Serialize(ToXmlObject());
		}
		/// <summary>
		/// Deserializes an XML string that specifies an activity definition and returns
		/// an object that represents the activity definition.
		/// </summary>
		/// <param name="xml">An XML string specifying an activity definition.</param>
		/// <returns>An activity definition deserialized from the XML string.</returns>
		public static CRUDCreateActivityDefinition FromXml(string xml)
		{
			// The cast throws InvalidCastException if the XML deserializes to a different activity
			// type, so the caller must already know which activity the string holds.
			XmlCRUDCreateActivityDefinition xmlObject =
				(XmlCRUDCreateActivityDefinition)(Request.XmlSerializer.Deserialize(xml));
			return new CRUDCreateActivityDefinition(xmlObject);
		}
	}

	/// <summary>
	/// Provides data elements that define a Delete activity performed by
	/// the Administration Service.
	/// </summary>
	public class CRUDDeleteActivityDefinition : CRUDActivityDefinition, IActivityDefinitionWithTarget
	{
		/// <summary>
		/// The object on which the activity is performed.
		/// </summary>
		public CRUDEntityDefinition ActivityTarget { get; set; }

		/// <summary>
		/// Initializes a new instance of the CRUDDeleteActivityDefinition class.
		/// </summary>
		public CRUDDeleteActivityDefinition()
		{
			ActivityTarget = new CRUDEntityDefinition();
		}

		/// <summary>
		/// Initializes a new instance of the CRUDDeleteActivityDefinition class
		/// with specific values of its properties taken from the specified
		/// XML data object that defines the Delete activity.
		/// </summary>
		/// <param name="obj">An XML data object that defines the Delete activity.</param>
		public CRUDDeleteActivityDefinition(XmlCRUDDeleteActivityDefinition obj)
			: base(obj)
		{
			// A missing ActivityTarget element is replaced by an empty entity so that ToXmlObject
			// can always convert it.
			ActivityTarget = (obj.ActivityTarget != null) ? new CRUDEntityDefinition(obj.ActivityTarget) : new CRUDEntityDefinition();
		}

		/// <summary>
		/// Gets an XML data object that defines the Delete activity.
		/// </summary>
		/// <returns>An XML data object that defines the Delete activity.</returns>
		public XmlCRUDDeleteActivityDefinition ToXmlObject()
		{
			XmlCRUDDeleteActivityDefinition xmlObject = new XmlCRUDDeleteActivityDefinition();
			// Throws NullReferenceException if ActivityTarget was set to null after construction.
			xmlObject.ActivityTarget = ActivityTarget.ToXmlObject();
			PutToXmlObject(xmlObject);
			return xmlObject;
		}

		/// <summary>
		/// Serializes the activity definition into an XML string that represents
		/// the activity definition.
		/// </summary>
		/// <returns>An XML string that represents the activity definition.</returns>
		public override string ToXml()
		{
			return Request.XmlSerializer.Serialize(ToXmlObject());
		}

		/// <summary>
		/// Deserializes an XML string that specifies an activity definition and returns
		/// an object that represents the activity definition.
		/// </summary>
		/// <param name="xml">An XML string specifying an activity definition.</param>
		/// <returns>An activity definition deserialized from the XML string.</returns>
		public static CRUDDeleteActivityDefinition FromXml(string xml)
		{
			XmlCRUDDeleteActivityDefinition xmlObject =
				(XmlCRUDDeleteActivityDefinition)(Request.XmlSerializer.Deserialize(xml));
			return new CRUDDeleteActivityDefinition(xmlObject);
		}
	}
	/// <summary>
	/// Provides data elements that define a Deprovision activity performed by
	/// the Administration Service.
	/// </summary>
	public class CRUDDeprovisionActivityDefinition : CRUDActivityDefinition, IActivityDefinitionWithTarget
	{
		/// <summary>
		/// The object on which the activity is performed.
		/// </summary>
		public CRUDEntityDefinition ActivityTarget { get; set; }

		/// <summary>
		/// Initializes a new instance of the CRUDDeprovisionActivityDefinition class.
		/// </summary>
		public CRUDDeprovisionActivityDefinition()
		{
			ActivityTarget = new CRUDEntityDefinition();
		}

		/// <summary>
		/// Initializes a new instance of the CRUDDeprovisionActivityDefinition class
		/// with specific values of its properties taken from the specified
		/// XML data object that defines the Deprovision activity.
		/// </summary>
		/// <param name="obj">An XML data object that defines the Deprovision activity.</param>
		public CRUDDeprovisionActivityDefinition(XmlCRUDDeprovisionActivityDefinition obj)
			: base(obj)
		{
			// Same null handling as the Delete activity: an absent target becomes an empty entity.
			ActivityTarget = (obj.ActivityTarget != null) ? new CRUDEntityDefinition(obj.ActivityTarget) : new CRUDEntityDefinition();
		}

		/// <summary>
		/// Gets an XML data object that defines the Deprovision activity.
		/// </summary>
		/// <returns>An XML data object that defines the Deprovision activity.</returns>
		public XmlCRUDDeprovisionActivityDefinition ToXmlObject()
		{
			XmlCRUDDeprovisionActivityDefinition xmlObject = new XmlCRUDDeprovisionActivityDefinition();
			xmlObject.ActivityTarget = ActivityTarget.ToXmlObject();
			PutToXmlObject(xmlObject);
			return xmlObject;
		}

		/// <summary>
		/// Serializes the activity definition into an XML string that represents
		/// the activity definition.
		/// </summary>
		/// <returns>An XML string that represents the activity definition.</returns>
		public override string ToXml()
		{
			return Request.XmlSerializer.Serialize(ToXmlObject());
		}

		/// <summary>
		/// Deserializes an XML string that specifies an activity definition and returns
		/// an object that represents the activity definition.
		/// </summary>
		/// <param name="xml">An XML string specifying an activity definition.</param>
		/// <returns>An activity definition deserialized from the XML string.</returns>
		public static CRUDDeprovisionActivityDefinition FromXml(string xml)
		{
			XmlCRUDDeprovisionActivityDefinition xmlObject =
				(XmlCRUDDeprovisionActivityDefinition)(Request.XmlSerializer.Deserialize(xml));
			return new CRUDDeprovisionActivityDefinition(xmlObject);
		}
	}
	/// <summary>
	/// Provides data elements that define a Undeprovision activity performed by
	/// the Administration Service.
	/// </summary>
	public class CRUDUndeprovisionActivityDefinition : CRUDActivityDefinition, IActivityDefinitionWithTarget
	{
		/// <summary>
		/// The object on which the activity is performed.
		/// </summary>
		public CRUDEntityDefinition ActivityTarget { get; set; }

		/// <summary>
		/// Initializes a new instance of the CRUDUndeprovisionActivityDefinition class.
		/// </summary>
		public CRUDUndeprovisionActivityDefinition()
		{
			ActivityTarget = new CRUDEntityDefinition();
		}

		/// <summary>
		/// Initializes a new instance of the CRUDUndeprovisionActivityDefinition class
		/// with specific values of its properties taken from the specified
		/// XML data object that defines the Undeprovision activity.
		/// </summary>
		/// <param name="obj">An XML data object that defines the Undeprovision activity.</param>
		public CRUDUndeprovisionActivityDefinition(XmlCRUDUndeprovisionActivityDefinition obj)
			: base(obj)
		{
			// Same null handling as the Delete activity: an absent target becomes an empty entity.
			ActivityTarget = (obj.ActivityTarget != null) ? new CRUDEntityDefinition(obj.ActivityTarget) : new CRUDEntityDefinition();
		}

		/// <summary>
		/// Gets an XML data object that defines the Undeprovision activity.
		/// </summary>
		/// <returns>An XML data object that defines the Undeprovision activity.</returns>
		public XmlCRUDUndeprovisionActivityDefinition ToXmlObject()
		{
			XmlCRUDUndeprovisionActivityDefinition xmlObject = new XmlCRUDUndeprovisionActivityDefinition();
			xmlObject.ActivityTarget = ActivityTarget.ToXmlObject();
			PutToXmlObject(xmlObject);
			return xmlObject;
		}

		/// <summary>
		/// Serializes the activity definition into an XML string that represents
		/// the activity definition.
		/// </summary>
		/// <returns>An XML string that represents the activity definition.</returns>
		public override string ToXml()
		{
			return Request.XmlSerializer.Serialize(ToXmlObject());
		}

		/// <summary>
		/// Deserializes an XML string that specifies an activity definition and returns
		/// an object that represents the activity definition.
		/// </summary>
		/// <param name="xml">An XML string specifying an activity definition.</param>
		/// <returns>An activity definition deserialized from the XML string.</returns>
		public static CRUDUndeprovisionActivityDefinition FromXml(string xml)
		{
			XmlCRUDUndeprovisionActivityDefinition xmlObject =
				(XmlCRUDUndeprovisionActivityDefinition)(Request.XmlSerializer.Deserialize(xml));
			return new CRUDUndeprovisionActivityDefinition(xmlObject);
		}
	}
	/// <summary>
	/// Provides data elements that define a Move activity performed by
	/// the Administration Service.
	/// </summary>
	public class CRUDMoveActivityDefinition : CRUDActivityDefinition, IActivityDefinitionWithTarget
	{
		/// <summary>
		/// The object on which the activity is performed.
		/// </summary>
		public CRUDEntityDefinition ActivityTarget { get; set; }

		/// <summary>
		/// The container to which the object is moved.
		/// </summary>
		public CRUDEntityDefinition TargetContainer { get; set; }

		/// <summary>
		/// Initializes a new instance of the CRUDMoveActivityDefinition class.
		/// </summary>
		public CRUDMoveActivityDefinition()
		{
			ActivityTarget = new CRUDEntityDefinition();
			TargetContainer = new CRUDEntityDefinition();
		}

		/// <summary>
		/// Initializes a new instance of the CRUDMoveActivityDefinition class
		/// with specific values of its properties taken from the specified
		/// XML data object that defines the Move activity.
		/// </summary>
		/// <param name="obj">An XML data object that defines the Move activity.</param>
		public CRUDMoveActivityDefinition(XmlCRUDMoveActivityDefinition obj)
			: base(obj)
		{
			// Both entities fall back to empty ones independently, so one may be present while the
			// other is empty.
			ActivityTarget = (obj.ActivityTarget != null) ? new CRUDEntityDefinition(obj.ActivityTarget) : new CRUDEntityDefinition();
			TargetContainer = (obj.TargetContainer != null) ? new CRUDEntityDefinition(obj.TargetContainer) : new CRUDEntityDefinition();
		}

		/// <summary>
		/// Gets an XML data object that defines the Move activity.
		/// </summary>
		/// <returns>An XML data object that defines the Move activity.</returns>
		public XmlCRUDMoveActivityDefinition ToXmlObject()
		{
			XmlCRUDMoveActivityDefinition xmlObject = new XmlCRUDMoveActivityDefinition();
			xmlObject.ActivityTarget = ActivityTarget.ToXmlObject();
			// Throws NullReferenceException if either entity was set to null after construction.
			xmlObject.TargetContainer = TargetContainer.ToXmlObject();
			PutToXmlObject(xmlObject);
			return xmlObject;
		}

		/// <summary>
		/// Serializes the activity definition into an XML string that represents
		/// the activity definition.
		/// </summary>
		/// <returns>An XML string that represents the activity definition.</returns>
		public override string ToXml()
		{
			return Request.XmlSerializer.Serialize(ToXmlObject());
		}

		/// <summary>
		/// Deserializes an XML string that specifies an activity definition and returns
		/// an object that represents the activity definition.
		/// </summary>
		/// <param name="xml">An XML string specifying an activity definition.</param>
		/// <returns>An activity definition deserialized from the XML string.</returns>
		public static CRUDMoveActivityDefinition FromXml(string xml)
		{
			XmlCRUDMoveActivityDefinition xmlObject =
				(XmlCRUDMoveActivityDefinition)(Request.XmlSerializer.Deserialize(xml));
			return new CRUDMoveActivityDefinition(xmlObject);
		}
	}
	/// <summary>
	/// Provides data elements that define an Update activity performed by
	/// the Administration Service.
	/// </summary>
	public class CRUDUpdateActivityDefinition : CRUDActivityDefinition, IActivityDefinitionWithTarget
	{
		/// <summary>
		/// The object on which the activity is performed.
		/// </summary>
		public CRUDEntityDefinition ActivityTarget { get; set; }

		/// <summary>
		/// The attributes to update on the object.
		/// </summary>
		public List<CRUDAttributeDefinition> Attributes { get; set; }

		/// <summary>
		/// Initializes a new instance of the CRUDUpdateActivityDefinition class.
		/// </summary>
		public CRUDUpdateActivityDefinition()
		{
			ActivityTarget = new CRUDEntityDefinition();
			Attributes = new List<CRUDAttributeDefinition>();
		}

		/// <summary>
		/// Initializes a new instance of the CRUDUpdateActivityDefinition class
		/// with specific values of its properties taken from the specified
		/// XML data object that defines the Update activity.
		/// </summary>
		/// <param name="obj">An XML data object that defines the Update activity.</param>
		public CRUDUpdateActivityDefinition(XmlCRUDUpdateActivityDefinition obj)
			: base(obj)
		{
			ActivityTarget = (obj.ActivityTarget != null) ? new CRUDEntityDefinition(obj.ActivityTarget) : new CRUDEntityDefinition();
			// A null obj.Attributes throws ArgumentNullException; only ActivityTarget has a
			// fallback.
			Attributes = new List<CRUDAttributeDefinition>(
				obj.Attributes.Select<XmlCRUDAttributeDefinition, CRUDAttributeDefinition>(CRUDAttributeDefinition.FromXmlObject));
		}

		/// <summary>
		/// Gets an XML data object that defines the Update activity.
		/// </summary>
		/// <returns>An XML data object that defines the Update activity.</returns>
		public XmlCRUDUpdateActivityDefinition ToXmlObject()
		{
			XmlCRUDUpdateActivityDefinition xmlObject = new XmlCRUDUpdateActivityDefinition();
			xmlObject.ActivityTarget = ActivityTarget.ToXmlObject();
			// The attributes are converted to new XML objects one by one, in list order.
			xmlObject.Attributes = Attributes.Select<CRUDAttributeDefinition, XmlCRUDAttributeDefinition>(item => item.ToXmlObject()).ToArray();
			PutToXmlObject(xmlObject);
			return xmlObject;
		}

		/// <summary>
		/// Serializes the activity definition into an XML string that represents
		/// the activity definition.
		/// </summary>
		/// <returns>An XML string that represents the activity definition.</returns>
		public override string ToXml()
		{
			return Request.XmlSerializer.Serialize(ToXmlObject());
		}

		/// <summary>
		/// Deserializes an XML string that specifies an activity definition and returns
		/// an object that represents the activity definition.
		/// </summary>
		/// <param name="xml">An XML string specifying an activity definition.</param>
		/// <returns>An activity definition deserialized from the XML string.</returns>
		public static CRUDUpdateActivityDefinition FromXml(string xml)
		{
			XmlCRUDUpdateActivityDefinition xmlObject =
				(XmlCRUDUpdateActivityDefinition)(Request.XmlSerializer.Deserialize(xml));
			return new CRUDUpdateActivityDefinition(xmlObject);
		}
	}
	/// <summary>
	/// Provides data elements that define a Modify Requested Changes activity performed by
	/// the Administration Service.
	/// </summary>
	public class CRUDModifyRequestedChangesActivityDefinition : CRUDActivityDefinition
	{
		/// <summary>
		/// The container of the object whose requested changes are modified.
		/// </summary>
		public CRUDEntityDefinition ParentContainer { get; set; }

		/// <summary>
		/// The attributes to set in the requested changes.
		/// </summary>
		public List<CRUDAttributeDefinition> Attributes { get; set; }

		/// <summary>
		/// Initializes a new instance of the CRUDModifyRequestedChangesActivityDefinition class.
		/// </summary>
		public CRUDModifyRequestedChangesActivityDefinition()
		{
			ParentContainer = new CRUDEntityDefinition();
			Attributes = new List<CRUDAttributeDefinition>();
		}

		/// <summary>
		/// Initializes a new instance of the CRUDModifyRequestedChangesActivityDefinition class
		/// with specific values of its properties taken from the specified
		/// XML data object that defines the Modify Requested Changes activity.
		/// </summary>
		/// <param name="obj">An XML data object that defines the Modify Requested Changes activity.</param>
		public CRUDModifyRequestedChangesActivityDefinition(XmlCRUDModifyRequestedChangesActivityDefinition obj)
			: base(obj)
		{
			ParentContainer = (obj.ParentContainer != null) ? new CRUDEntityDefinition(obj.ParentContainer) : new CRUDEntityDefinition();
			// A null obj.Attributes throws ArgumentNullException; only ParentContainer has a
			// fallback.
			Attributes = new List<CRUDAttributeDefinition>(
				obj.Attributes.Select<XmlCRUDAttributeDefinition, CRUDAttributeDefinition>(CRUDAttributeDefinition.FromXmlObject));
		}

		/// <summary>
		/// Gets an XML data object that defines the Modify Requested Changes activity.
		/// </summary>
		/// <returns>An XML data object that defines the Modify Requested Changes activity.</returns>
		public XmlCRUDModifyRequestedChangesActivityDefinition ToXmlObject()
		{
			XmlCRUDModifyRequestedChangesActivityDefinition xmlObject = new XmlCRUDModifyRequestedChangesActivityDefinition();
			xmlObject.ParentContainer = ParentContainer.ToXmlObject();
			xmlObject.Attributes = Attributes.Select<CRUDAttributeDefinition, XmlCRUDAttributeDefinition>(item => item.ToXmlObject()).ToArray();
			PutToXmlObject(xmlObject);
			return xmlObject;
		}

		/// <summary>
		/// Serializes the activity definition into an XML string that represents
		/// the activity definition.
		/// </summary>
		/// <returns>An XML string that represents the activity definition.</returns>
		public override string ToXml()
		{
			return Request.XmlSerializer.Serialize(ToXmlObject());
		}

		/// <summary>
		/// Deserializes an XML string that specifies an activity definition and returns
		/// an object that represents the activity definition.
		/// </summary>
		/// <param name="xml">An XML string specifying an activity definition.</param>
		/// <returns>An activity definition deserialized from the XML string.</returns>
		public static CRUDModifyRequestedChangesActivityDefinition FromXml(string xml)
		{
			XmlCRUDModifyRequestedChangesActivityDefinition xmlObject =
				(XmlCRUDModifyRequestedChangesActivityDefinition)(Request.XmlSerializer.Deserialize(xml));
			return new CRUDModifyRequestedChangesActivityDefinition(xmlObject);
		}
	}

	/// <summary>
	/// Provides data elements that define a Save Object Properties activity performed by
	/// the Administration Service.
	/// </summary>
	public class CRUDSaveObjectPropertiesActivityDefinition : CRUDActivityDefinition, IActivityDefinitionWithTarget
	{
		/// <summary>
		/// The object on which the activity is performed.
		/// </summary>
		public CRUDEntityDefinition ActivityTarget { get; set; }

		/// <summary>
		/// The names of the attributes whose values are saved.
		/// </summary>
		public List<CRUDAttributeNameDefinition> AttributeNames { get; set; }

		/// <summary>
		/// Initializes a new instance of the CRUDSaveObjectPropertiesActivityDefinition class.
		/// </summary>
		public CRUDSaveObjectPropertiesActivityDefinition()
		{
			ActivityTarget = new CRUDEntityDefinition();
			AttributeNames = new List<CRUDAttributeNameDefinition>();
		}

		/// <summary>
		/// Initializes a new instance of the CRUDSaveObjectPropertiesActivityDefinition class
		/// with specific values of its properties taken from the specified
		/// XML data object that defines the Save Object Properties activity.
		/// </summary>
		/// <param name="obj">An XML data object that defines the Save Object Properties activity.</param>
		public CRUDSaveObjectPropertiesActivityDefinition(XmlCRUDSaveObjectPropertiesActivityDefinition obj)
			: base(obj)
		{
			ActivityTarget = (obj.ActivityTarget != null) ? new CRUDEntityDefinition(obj.ActivityTarget) : new CRUDEntityDefinition();
			// A null obj.AttributeNames throws ArgumentNullException; only ActivityTarget has a
			// fallback.
			AttributeNames = new List<CRUDAttributeNameDefinition>(
				obj.AttributeNames.Select<XmlCRUDAttributeNameDefinition, CRUDAttributeNameDefinition>(CRUDAttributeNameDefinition.FromXmlObject));
		}

		/// <summary>
		/// Gets an XML data object that defines the Save Object Properties activity.
		/// </summary>
		/// <returns>An XML data object that defines the Save Object Properties activity.</returns>
		public XmlCRUDSaveObjectPropertiesActivityDefinition ToXmlObject()
		{
			XmlCRUDSaveObjectPropertiesActivityDefinition xmlObject = new XmlCRUDSaveObjectPropertiesActivityDefinition();
			xmlObject.ActivityTarget = ActivityTarget.ToXmlObject();
			// Each name is converted in list order; a null entry in the list throws.
			xmlObject.AttributeNames = AttributeNames.Select<CRUDAttributeNameDefinition, XmlCRUDAttributeNameDefinition>(item => item.ToXmlObject()).ToArray();
			PutToXmlObject(xmlObject);
			return xmlObject;
		}

		/// <summary>
		/// Serializes the activity definition into an XML string that represents
		/// the activity definition.
		/// </summary>
		/// <returns>An XML string that represents the activity definition.</returns>
		public override string ToXml()
		{
			return Request.XmlSerializer.Serialize(ToXmlObject());
		}

		/// <summary>
		/// Deserializes an XML string that specifies an activity definition and returns
		/// an object that represents the activity definition.
		/// </summary>
		/// <param name="xml">An XML string specifying an activity definition.</param>
		/// <returns>An activity definition deserialized from the XML string.</returns>
		public static CRUDSaveObjectPropertiesActivityDefinition FromXml(string xml)
		{
			XmlCRUDSaveObjectPropertiesActivityDefinition xmlObject =
				(XmlCRUDSaveObjectPropertiesActivityDefinition)(Request.XmlSerializer.Deserialize(xml));
			return new CRUDSaveObjectPropertiesActivityDefinition(xmlObject);
		}
	}
	/// <summary>
	/// Provides basic elements that define an Administration Service activity
	/// to manage group membership of directory objects.
	/// </summary>
	public abstract class CRUDGroupManagementActivityDefinition : CRUDActivityDefinition, IActivityDefinitionWithTarget
	{
		/// <summary>
		/// The object whose group membership is managed.
		/// </summary>
		public CRUDEntityDefinition ActivityTarget { get; set; }

		/// <summary>
		/// The groups involved in the activity.
		/// </summary>
		public List<CRUDEntityDefinition> Groups { get; set; }

		/// <summary>
		/// Initializes a new instance of the CRUDGroupManagementActivityDefinition class.
		/// </summary>
		protected CRUDGroupManagementActivityDefinition()
		{
			ActivityTarget = new CRUDEntityDefinition();
			Groups = new List<CRUDEntityDefinition>();
		}

		/// <summary>
		/// Initializes a new instance of the CRUDGroupManagementActivityDefinition class
		/// from an XML data object that defines the activity.
		/// </summary>
		/// <param name="obj">An XML data object that defines the group management activity.</param>
		protected CRUDGroupManagementActivityDefinition(XmlCRUDGroupManagementActivityDefinition obj)
			: base(obj)
		{
			// Target and Groups are loaded here once for both derived group activities, so those
			// classes add only their own fields.
			ActivityTarget = (obj.ActivityTarget != null) ? new CRUDEntityDefinition(obj.ActivityTarget) : new CRUDEntityDefinition();
			// A null obj.Groups throws ArgumentNullException, unlike ActivityTarget, which falls
			// back to an empty entity.
			Groups = new List<CRUDEntityDefinition>(
				obj.Groups.Select<XmlCRUDEntityDefinition, CRUDEntityDefinition>(CRUDEntityDefinition.FromXmlObject));
		}

		/// <summary>
		/// Stores the activity data into the specified XML data object.
		/// </summary>
		protected void PutToXmlObject(XmlCRUDGroupManagementActivityDefinition obj)
		{
			// This hides the base overload taking XmlCRUDActivityDefinition; the base call writes
			// Description and Settings before the group fields.
			base.PutToXmlObject(obj);
			obj.ActivityTarget = ActivityTarget.ToXmlObject();
			// Throws if Groups was set to null or holds a null entry; an empty list produces an
			// empty array.
			obj.Groups = Groups.Select(item => item.ToXmlObject()).ToArray();
		}
	}

	/// <summary>
	/// Provides basic elements that define an Administration Service activity
	/// to add members to groups.
	/// </summary>
	public class CRUDAddToGroupActivityDefinition : CRUDGroupManagementActivityDefinition
	{
		/// <summary>
		/// Initializes a new instance of the CRUDAddToGroupActivityDefinition class.
		/// </summary>
		public CRUDAddToGroupActivityDefinition()
		{
		}

		/// <summary>
		/// Initializes a new instance of the CRUDAddToGroupActivityDefinition class
		/// from an XML data object that defines the activity.
		/// </summary>
		/// <param name="obj">An XML data object that defines the activity.</param>
		public CRUDAddToGroupActivityDefinition(XmlCRUDAddToGroupActivityDefinition obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Gets an XML data object that defines the activity.
		/// </summary>
		/// <returns>An XML data object that defines the activity.</returns>
		public XmlCRUDAddToGroupActivityDefinition ToXmlObject()
		{
			XmlCRUDAddToGroupActivityDefinition xmlObject = new XmlCRUDAddToGroupActivityDefinition();
			// The argument type makes this call use the group overload, which also writes the
			// target and groups.
			PutToXmlObject(xmlObject);
			return xmlObject;
		}

		/// <summary>
		/// Serializes the activity definition into an XML string that represents
		/// the activity definition.
		/// </summary>
		/// <returns>An XML string that represents the activity definition.</returns>
		public override string ToXml()
		{
			return Request.XmlSerializer.Serialize(ToXmlObject());
		}

		/// <summary>
		/// Deserializes an XML string that specifies an activity definition and returns
		/// an object that represents the activity definition.
		/// </summary>
		/// <param name="xml">An XML string specifying an activity definition.</param>
		/// <returns>An activity definition deserialized from the XML string.</returns>
		public static CRUDAddToGroupActivityDefinition FromXml(string xml)
		{
			XmlCRUDAddToGroupActivityDefinition xmlObject =
				(XmlCRUDAddToGroupActivityDefinition)(Request.XmlSerializer.Deserialize(xml));
			return new CRUDAddToGroupActivityDefinition(xmlObject);
		}
	}
	/// <summary>
	/// Provides data elements that define an activity performed by
	/// the Administration Service to remove members from groups.
	/// </summary>
	public class CRUDRemoveFromGroupActivityDefinition : CRUDGroupManagementActivityDefinition
	{
		/// <summary>
		/// True to remove members from all groups that they are member of;
		/// false to only remove them from those groups that are specified
		/// by the Groups property.
		/// </summary>
		public bool IsRemoveFromAllGroups { get; set; }

		/// <summary>
		/// Initializes a new instance of the CRUDRemoveFromGroupActivityDefinition class.
		/// </summary>
		public CRUDRemoveFromGroupActivityDefinition()
		{
		}

		/// <summary>
		/// Initializes a new instance of the CRUDRemoveFromGroupActivityDefinition class
		/// with specific values of its properties taken from the specified
		/// XML data object that defines the activity.
		/// </summary>
		/// <param name="obj">An XML data object that defines the activity.</param>
		public CRUDRemoveFromGroupActivityDefinition(XmlCRUDRemoveFromGroupActivityDefinition obj)
			: base(obj)
		{
			// The group target and list are still loaded by the base; this flag only decides
			// whether Groups limits the removal.
			IsRemoveFromAllGroups = obj.IsRemoveFromAllGroups;
		}

		/// <summary>
		/// Gets an XML data object that defines the activity.
		/// </summary>
		/// <returns>An XML data object that defines the activity.</returns>
		public XmlCRUDRemoveFromGroupActivityDefinition ToXmlObject()
		{
			XmlCRUDRemoveFromGroupActivityDefinition xmlObject = new XmlCRUDRemoveFromGroupActivityDefinition();
			// Setting the flag before PutToXmlObject is safe because the group overload does not
			// touch IsRemoveFromAllGroups.
			xmlObject.IsRemoveFromAllGroups = IsRemoveFromAllGroups;
			PutToXmlObject(xmlObject);
			return xmlObject;
		}

		/// <summary>
		/// Serializes the activity definition into an XML string that represents
		/// the activity definition.
		/// </summary>
		/// <returns>An XML string that represents the activity definition.</returns>
		public override string ToXml()
		{
			return Request.XmlSerializer.Serialize(ToXmlObject());
		}

		/// <summary>
		/// Deserializes an XML string that specifies an activity definition and returns
		/// an object that represents the activity definition.
		/// </summary>
		/// <param name="xml">An XML string specifying an activity definition.</param>
		/// <returns>An activity definition deserialized from the XML string.</returns>
		public static CRUDRemoveFromGroupActivityDefinition FromXml(string xml)
		{
			XmlCRUDRemoveFromGroupActivityDefinition xmlObject =
				(XmlCRUDRemoveFromGroupActivityDefinition)(Request.XmlSerializer.Deserialize(xml));
			return new CRUDRemoveFromGroupActivityDefinition(xmlObject);
		}
	}
	/// <summary>
	/// Provides a set of data elements that represent a set of values of
	/// an attribute in an activity definition.
	/// </summary>
	public class CRUDAttributeValueDefinition
	{
		/// <summary>
		/// A set of values of an attribute in an activity definition.
		/// </summary>
		public ArsToken[] Value { get; set; }

		/// <summary>
		/// Initializes a new instance of the CRUDAttributeValueDefinition class.
		/// </summary>
		public CRUDAttributeValueDefinition()
		{
		}

		/// <summary>
		/// Initializes a new instance of the CRUDAttributeValueDefinition class
		/// from an XML data object that represents the attribute value definition.
		/// </summary>
		/// <param name="obj">An XML data object that represents the attribute value definition.</param>
		public CRUDAttributeValueDefinition(XmlCRUDAttributeValueDefinition obj)
		{
			// The array is kept as is, so this definition and obj share one ArsToken array and a
			// null Value stays null.
			Value = obj.Value;
		}

		/// <summary>
		/// Gets an XML data object that represents the attribute value definition.
		/// </summary>
		/// <returns>An XML data object that represents the attribute value definition.</returns>
		public XmlCRUDAttributeValueDefinition ToXmlObject()
		{
			XmlCRUDAttributeValueDefinition xmlObject = new XmlCRUDAttributeValueDefinition();
			// The array is shared with the returned object, so changing an element in either one
			// changes both.
			xmlObject.Value = this.Value;
			return xmlObject;
		}
	}
}
