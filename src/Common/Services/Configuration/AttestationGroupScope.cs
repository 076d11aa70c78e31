/*
 * Wraps the AttestationCondition entries that make up a group scope, written as Condition items
 * under Conditions; the constructor starts the list from EmptyArray rather than null.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    [Obsolete]
    public class AttestationGroupScope
    {
        public AttestationGroupScope()
        {
            Conditions = EmptyArray<AttestationCondition>.Instance;
        }

        #region Fields

        private AttestationCondition[] _conditions;
        [XmlArray("Conditions"), XmlArrayItem("Condition")]
        public AttestationCondition[] Conditions
        {
            get { return _conditions; }
            set { _conditions = value; }
        }

        #endregion
    }
}
