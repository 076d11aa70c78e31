/*
 * Holds one root condition as an operation filter, written to XML under whichever element name
 * matches the condition's runtime subtype, such as And, Or, NotAnd or ScriptCondition. IsValid
 * only needs a root to exist, while IsEmpty also looks at that root's subconditions.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace ActiveRoles.Common.Services.Configuration
{
	/// <remarks/>
	[XmlRoot("AdvancedConditionOperationFilter", Namespace="")]
	public class AdvancedConditionOperationFilter : OperationFilter
	{
		private AdvancedCondition _rootCondition;

		/// <summary>
		/// The root condition, which consists of zero or more flatly combined, first level subconditions
		/// </summary>
		[XmlElement("NotAnd", typeof(NotAndAdvancedCondition))]
		[XmlElement("PropertyCondition", typeof(PropertyCondition))]
		[XmlElement("ScriptCondition", typeof(ScriptCondition))]
		[XmlElement("NotOr", typeof(NotOrAdvancedCondition))]
		[XmlElement("Or", typeof(OrAdvancedCondition))]
		[XmlElement("TokenCondition", typeof(TokenCondition))]
	 	[XmlElement("And", typeof(AndAdvancedCondition))]
		public AdvancedCondition Condition
		{
			get { return _rootCondition; }
			set { _rootCondition = value; }
		}

		/// <remarks/>
		public override string OperationType
		{
			get
			{
				return "AdvancedConditions";
			}
		}

		/// <remarks/>
		public override bool IsValid()
		{
			// A root with no subconditions still counts as valid here, even though IsEmpty reports
			// it as empty.
			return _rootCondition != null;
		}

		/// <remarks/>
		public bool IsEmpty()
		{
			// The null checks run first so that Count is read only when both the root and its list
			// exist.
			return ((_rootCondition == null) || (_rootCondition.Subconditions == null) || (_rootCondition.Subconditions.Count == 0));
		}
	}
}
