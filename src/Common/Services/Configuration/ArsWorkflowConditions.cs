/*
 * Holds the conditions under which a workflow starts: the targeted operation, advanced conditions
 * and a set of initiator and scope filters. It also carries a disabled flag, which XML
 * serialization does not write or read.
 */
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    public class ArsWorkflowConditions
    {
        /// <summary>
        /// This collection has no setter. XmlSerializer fills a get-only collection by adding items
        /// to the existing instance.
        /// </summary>
        private readonly InitiatorAndScopeFilterCollection _initiatorsAndScopes =
            new InitiatorAndScopeFilterCollection();

        // When true, indicates that the workflow is disabled.

        [XmlIgnore]
        public bool IsDisabled
        {
            get
            {
                return _isDisabled;
            }

            set
            {
                _isDisabled = value;
            }
        }

        private bool _isDisabled;

        public OperationFilter Operation
        {
            get
            {
                return _operation;
            }

            set
            {
                _operation = value;
            }
        }

        /// <summary>
        /// Operation has no default, so it stays null until it is assigned or read from XML.
        /// </summary>
        private OperationFilter _operation;

        public InitiatorAndScopeFilterCollection InitiatorsAndScopes
        {
            get
            {
                return _initiatorsAndScopes;
            }
        }

        public AdvancedConditionOperationFilter AdvancedConditions
        {
            get
            {
                return _advancedConditions;
            }

            set
            {
                _advancedConditions = value;
            }
        }

        /// <summary>
        /// Advanced conditions likewise stay null unless they are set.
        /// </summary>
        private AdvancedConditionOperationFilter _advancedConditions;
    }
}
