/*
 * Checks that an advanced condition tree uses only a fixed set of comparison operators and token
 * types. IsValid rejects null, then ValidateCondition walks the tree. And and Or nodes recurse
 * into every subcondition, token conditions are checked as leaves, and any other condition type
 * fails. Every membership test is a binary search over the two allow-lists, which the static
 * constructor sorts before first use.
 */
using System;
using System.Collections.Generic;
using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.Common.Services.AccessRules
{
    public class AccessRuleHelper
    {
        #region Private fields
        // Make sure that lists are sorted values.
        private readonly static PropertyConditionOperator[] _allowedOperators = new PropertyConditionOperator[] { PropertyConditionOperator.Equals, PropertyConditionOperator.DoesNotEqual, PropertyConditionOperator.Like, PropertyConditionOperator.NotLike, PropertyConditionOperator.AtLeast, PropertyConditionOperator.AtMost };
        private readonly static ArsTokenType[] _allowedTokens = new ArsTokenType[] { ArsTokenType.ReferencedUser, ArsTokenType.RequestTarget, ArsTokenType.RequestInitiator, ArsTokenType.String };
        #endregion

        #region C-tor
        static AccessRuleHelper()
        {
            // Runs once before any static member is touched, so no lookup ever sees the arrays in
            // declaration order.
            Array.Sort(_allowedOperators);
            Array.Sort(_allowedTokens);
        }
        #endregion

        #region Public methods
        public static bool IsValid(AdvancedCondition condition)
        {
            if (condition == null)
                return false;

            return ValidateCondition(condition);
        }

        public static PropertyConditionOperator[] AllowedOperators
        {
            // Returns the sorted array itself, not a copy.
            get { return _allowedOperators; }
        }
        #endregion

        #region Private methods
        private static bool ValidateCondition(AdvancedCondition condition)
        {
            if (condition is AndAdvancedCondition)
                return ValidateComposite(condition);

            if (condition is OrAdvancedCondition)
                return ValidateComposite(condition);

            if (condition is TokenCondition)
                return ValidateToken((condition as TokenCondition));

            return false;
        }

        private static bool ValidateComposite(AdvancedCondition condition)
        {
            // An And or Or node with no subconditions passes, because the loop never runs.
            foreach (var subcondition in condition.SubconditionsArray)
            {
                if (!ValidateCondition(subcondition))
                    return false;
            }
            return true;
        }

        private static bool ValidateToken(TokenCondition condition)
        {
            if (condition == null)
                return false;

            if (Array.BinarySearch(_allowedOperators, condition.Operator) < 0)
                return false;

            // Both operands must be non-null, non-empty token arrays, and every token on each side
            // must be of an allowed type.
            if (condition.LeftOperand == null || condition.RightOperand == null)
                return false;

            if (condition.LeftOperand.Length < 1 || condition.RightOperand.Length < 1)
                return false;

            if (!IsAllowedToken(condition.LeftOperand))
                return false;

            if (!IsAllowedToken(condition.RightOperand))
                return false;

            return true;
        }

        private static bool IsAllowedToken(IEnumerable<ArsToken> tokens)
        {
            foreach (var token in tokens)
            {
                if (Array.BinarySearch(_allowedTokens, token.GetTokenType()) < 0)
                    return false;
            }
            return true;
        }
        #endregion
    }
}
