using System;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
	/// <summary>
	/// Derived class representing an LINQ style AND advanced condition
	/// </summary>
	public class AndAdvancedCondition : AdvancedCondition
	{
		/// <remarks/>
		public AndAdvancedCondition()
		{
		}
	}

	/// <summary>
	/// Derived class representing an LINQ style OR advanced condition
	/// </summary>
	public class OrAdvancedCondition : AdvancedCondition
	{
		/// <remarks/>
		public OrAdvancedCondition()
		{
		}
	}

	/// <summary>
	/// Derived class representing a property condition
	/// </summary>
	public class PropertyCondition : AdvancedCondition
	{
		/// <remarks/>
		public PropertyCondition()
		{
		}

		/// <summary>
		/// Gets/Sets the parent object relative to which the property should be evaluated
		/// </summary>
		[XmlAttribute("subject")]
		public string Subject
		{
			get { return _subject; }
			set { _subject = value; }
		}

		/// <summary>
		/// Gets/Sets the property attribute name
		/// </summary>
		[XmlAttribute("attribute")]
		public string AttributeName
		{
			get { return _attributeName; }
			set { _attributeName = value; }
		}

		/// <summary>
		/// Gets/Sets the value comparison operator
		/// </summary>
		[XmlAttribute("operator")]
		public PropertyConditionOperator Operator
		{
			get { return _operator; }
			set { _operator = value; }
		}

		/// <summary>
		/// Gets/sets the value being evaluated
		/// </summary>
		[XmlAttribute("value")]
		public string Value
		{
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// Gets/sets the value being evaluated
		/// </summary>
		[XmlArray("Value")]
		public ArsToken[] Value2
		{
			// This holds the value as a token array in a child "Value" element, next to the plain
			// string kept in the "value" attribute.
			get;
			set;
		}

		#region Data members

		private PropertyConditionOperator _operator;
		/// <summary>
		/// Strings start empty rather than null, so an unset condition serializes with empty
		/// attributes and never hands null to readers.
		/// </summary>
		private string _subject = string.Empty;
		private string _attributeName = string.Empty;
		private string _value = string.Empty;

		#endregion
	}

	/// <summary>
	/// Derived class representing a script condition
	/// </summary>
	public class ScriptCondition : AdvancedCondition
	{
		/// <remarks/>
		public ScriptCondition()
		{
		}

		/// <summary>
		/// Gets/Sets unique identifier of the script module
		/// </summary>
		[XmlAttribute("module")]
		public Guid Module
		{
			get { return _module; }
			set { _module = value; }
		}

		/// <summary>
		/// Gets/Sets function name
		/// </summary>
		[XmlAttribute("function")]
		public string Function
		{
			get { return _function; }
			set { _function = value; }
		}

		/// <summary>
		/// Gets/Sets the value comparison operator
		/// </summary>
		[XmlAttribute("operator")]
		public PropertyConditionOperator Operator
		{
			get { return _operator; }
			set { _operator = value; }
		}

		/// <summary>
		/// Gets/Sets the value being evaluated
		/// </summary>
		[XmlAttribute("value")]
		public string Value
		{
			get { return _value; }
			set { _value = value; }
		}

		#region Data members

		/// <summary>
		/// Guid.Empty until set; nothing in this class rejects an empty module.
		/// </summary>
		private Guid _module;
		private string _function = string.Empty;
		private string _value = string.Empty;
		private PropertyConditionOperator _operator;

		#endregion
	}
}
