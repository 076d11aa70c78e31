/*
 * Declares a subtype of AdvancedCondition that compares two ArsToken sequences. LeftOperand and
 * RightOperand serialize as XML arrays under those element names, and Operator as an operator
 * attribute. Nothing here evaluates the condition; the properties are plain storage for
 * serialization.
 */
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// A condition for enforcement in connection with use of tokens.
    /// </summary>
    public class TokenCondition : AdvancedCondition
    {
        private ArsToken[] _leftOperand;
        [XmlArray("LeftOperand")]
        public ArsToken[] LeftOperand
        {
            get { return _leftOperand; }
            set { _leftOperand = value; }
        }

        private PropertyConditionOperator _operator;
        [XmlAttribute("operator")]
        public PropertyConditionOperator Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        private ArsToken[] _rightOperand;
        [XmlArray("RightOperand")]
        public ArsToken[] RightOperand
        {
            get { return _rightOperand; }
            set { _rightOperand = value; }
        }
    }
}
