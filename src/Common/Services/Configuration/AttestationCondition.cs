/*
 * Defines AttestationCondition, an XML-serializable triple of type, scope Guid and filter string
 * used in the condition lists of Attestation, AttestationReview and AttestationGroupScope. It
 * compares by value over those three fields and offers an order-insensitive array comparison.
 * AttestationReviewErrorState is an empty element type held by Attestation.ErrorState.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    [Obsolete]
    public class AttestationReviewErrorState
    {
    }

    /// <summary>
    /// Condition for populating attestation scope.
    /// </summary>
    [Obsolete]
    public class AttestationCondition
    {
        #region Fields

        private Int32 _type;
        [XmlAttribute("type")]
        public Int32 Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private Guid _guid;
        [XmlAttribute("scope")]
        public Guid Scope
        {
            get { return _guid; }
            set { _guid = value; }
        }

        private String _filter;
        [XmlAttribute("filter")]
        public String Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        /// <summary>
        /// Compares by value; GetHashCode is built from the same fields.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            // A null or differently typed obj fails the is test and returns false; otherwise the
            // typed overload below does the field comparison.
            if (obj is AttestationCondition)
                return this.Equals((AttestationCondition)obj);

            return false;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="AttestationCondition"/>.</returns>
        public override Int32 GetHashCode()
        {
            // XOR of the three parts, with a null Filter contributing 0, so conditions that are
            // equal under Equals produce the same hash.
            return Type ^ Scope.GetHashCode() ^ (Filter == null ? 0 : Filter.GetHashCode());
        }

        public Boolean Equals(AttestationCondition other)
        {
            if (other == null) return false;

            return Type == other.Type &&
                Scope == other.Scope &&
                Filter == other.Filter;
        }

        public static Boolean Equals(AttestationCondition[] array1, AttestationCondition[] array2)
        {
            // Two null arrays compare equal; one null and one non-null array compare unequal.
            if ((array1 == null) || (array2 == null)) return (array1 == array2);
            if (array1.Length != array2.Length) return false;

            // Order does not matter, because each item of array1 only has to appear somewhere in
            // array2. Matches are not used up, so with equal lengths [A, A] and [A, B] compare
            // equal.
            foreach (AttestationCondition item in array1)
            {
                bool found = false;
                foreach (AttestationCondition item2 in array2)
                {
                    if (item.Equals(item2))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                    return false;
            }

            return true;
        }

        #endregion
    }
}
