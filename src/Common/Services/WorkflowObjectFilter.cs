/*
 * A tree of conditions for workflow object searches, built by the static factory methods or
 * converted from an LdapFilter, and serialized with XmlSerializer attributes. A leaf has a name,
 * an operator and, for comparisons, a value. A composite or Not node uses only subfilters. The
 * Attribute variants of the factories also set the isAttribute flag. The value is typed object,
 * but it reaches XML only as a string or a DateTime, through two attributes backed by the one
 * field.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services
{
    [XmlRoot("WorkflowObjectFilter", Namespace = XmlNamespaces.ARS)]
    public sealed class WorkflowObjectFilter
    {
        private WorkflowObjectFilterOperator _operator;

        private string _name;

        /// <summary>
        /// An object that is neither a string nor a DateTime is kept in memory, but neither
        /// StringValue nor DateTimeStringValue writes it, so it is absent from the XML.
        /// </summary>
        private object _value;

        private bool _isAttributeFilter;

        /// <summary>
        /// Starts as the shared empty array, and the Subfilters setter maps null to it, so a leaf
        /// reports zero subfilters instead of null.
        /// </summary>
        private WorkflowObjectFilter[] _subfilters = EmptyArray<WorkflowObjectFilter>.Instance;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor; it creates the object and
        /// then sets the properties read from the XML.
        /// </summary>
        public WorkflowObjectFilter()
        {
        }

        /// <summary>
        /// A presence test on name: there is no value and there are no subfilters.
        /// </summary>
        public static
        WorkflowObjectFilter CreatePresent(string name)
        {
            return new WorkflowObjectFilter()
            {
                _name = name,
                _operator = WorkflowObjectFilterOperator.Present
            };
        }

        /// <summary>
        /// Same as CreatePresent, with IsAttributeFilter set.
        /// </summary>
        public static
        WorkflowObjectFilter CreateAttributePresent(string name)
        {
            return new WorkflowObjectFilter()
            {
                _name = name,
                _operator = WorkflowObjectFilterOperator.Present,
                _isAttributeFilter = true
            };
        }

        public static
        WorkflowObjectFilter CreateComparison(string name, WorkflowObjectFilterOperator op, object value)
        {
            return new WorkflowObjectFilter()
            {
                _name = name,
                _operator = op,
                _value = value,
            };
        }

        /// <summary>
        /// Same as CreateComparison, with IsAttributeFilter set.
        /// </summary>
        public static
        WorkflowObjectFilter CreateAttributeComparison(string name, WorkflowObjectFilterOperator op, object value)
        {
            return new WorkflowObjectFilter()
            {
                _name = name,
                _operator = op,
                _value = value,
                _isAttributeFilter = true
            };
        }

        /// <summary>
        /// The params array is stored as given, not copied, so later changes to that array show up
        /// in the filter.
        /// </summary>
        public static
        WorkflowObjectFilter CreateComposite(WorkflowObjectFilterOperator op, params WorkflowObjectFilter[] subfilters)
        {
            return new WorkflowObjectFilter()
            {
                _operator = op,
                _subfilters = subfilters
            };
        }

        /// <summary>
        /// Wraps the single subfilter in a one-element array with the Not operator.
        /// </summary>
        public static
        WorkflowObjectFilter CreateNotFilter(WorkflowObjectFilter subfilter)
        {
            return new WorkflowObjectFilter()
            {
                _operator = WorkflowObjectFilterOperator.Not,
                _subfilters = new WorkflowObjectFilter[]{subfilter}
            };
        }

        /// <summary>
        /// Builds a new tree of the same shape, copying name, operator and value at each node;
        /// IsAttributeFilter stays false. A null LDAP subfilter list leaves the empty array. For
        /// example, an LDAP node with two children becomes a node with the same operator and two
        /// converted leaves.
        /// </summary>
        public static
        WorkflowObjectFilter ConvertFromLdapFilter(LdapFilter ldapFilter)
        {
            WorkflowObjectFilter result = new WorkflowObjectFilter();
            result.Name = ldapFilter.Name;
            result.Operator = ldapFilter.Operator;
            result.Value = ldapFilter.Value;
            if (ldapFilter.Subfilters != null)
            {
                result.Subfilters = new WorkflowObjectFilter[ldapFilter.Subfilters.Count];
                // Each child goes through this same method, so nesting depth is bounded only by
                // the call stack.
                for (int i=0; i<ldapFilter.Subfilters.Count; i++)
                    result.Subfilters[i] = ConvertFromLdapFilter(ldapFilter.Subfilters[i]);
            }
            return result;
        }

        [XmlAttribute("operator")]
        public WorkflowObjectFilterOperator Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        [XmlAttribute("name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlAttribute("isAttribute")]
        public bool IsAttributeFilter
        {
            get { return _isAttributeFilter; }
            set { _isAttributeFilter = value; }
        }

        /// <summary>
        /// Not serialized itself; the stringValue and dateTimeValue attributes carry the value
        /// instead.
        /// </summary>
        [XmlIgnore]
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        [XmlAttribute("stringValue")]
        public string StringValue
        {
            // Gives null for a DateTime or any non-string, and XmlSerializer then omits the
            // stringValue attribute.
            get { return _value as string; }
            set { _value = value; }
        }

        [XmlAttribute("dateTimeValue")]
        public string DateTimeStringValue
        {
            get
            {
                if (!(_value is DateTime))
                    return null;
                // The DateTime is converted to UTC and written with the Z designator.
                return XmlConvert.ToString((DateTime)_value, XmlDateTimeSerializationMode.Utc);
            }

            set
            {
                // A null attribute value clears the stored value instead of being parsed.
                if (value == null)
                {
                    _value = null;
                    return;
                }
                // Parsed as UTC; text that is not a valid XML date and time makes XmlConvert throw
                // FormatException.
                _value = XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Utc);
            }
        }

        /// <summary>
        /// Each child is written as a repeated Subfilter element directly inside this one, with no
        /// wrapper element.
        /// </summary>
        [XmlElement("Subfilter")]
        public WorkflowObjectFilter[] Subfilters
        {
            get { return _subfilters; }
            set
            {
                _subfilters = value;
                if (value == null)
                    _subfilters = EmptyArray<WorkflowObjectFilter>.Instance;
            }
        }

        /// <summary>
        /// Makes a deep copy of the tree: each subfilter is cloned recursively into a new array, so
        /// changing the copy's nodes or array leaves the source unchanged.
        /// </summary>
        public WorkflowObjectFilter Clone()
        {
            WorkflowObjectFilter result = new WorkflowObjectFilter();
            result._operator = _operator;
            result._name = _name;
            result._isAttributeFilter = _isAttributeFilter;
            // The value, a string or a DateTime, is immutable, so the clone shares it.
            result._value = _value;
            result._subfilters = new WorkflowObjectFilter[_subfilters.Length];
            for (int i = 0; i < _subfilters.Length; i++)
                result._subfilters[i] = _subfilters[i].Clone();
            return result;
        }
    }
}
