using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Principal;

namespace ActiveRoles
{
    /// <summary>
    /// How an attribute's values are applied to the object. Delete and Remove are two names of
    /// the same operation.
    /// </summary>
    public enum ArsAttributeOperation
    {
        Replace = 0,
        Add = 1,
        Delete = 2,
        Remove = Delete
    }

    /// <summary>
    /// The type of an attribute's values.
    /// </summary>
    public enum ArsAttributeType
    {
        String = 0,
        Int = 1,
        Long = 2,
        Boolean = 3,
        Date = 4,
        Binary = 5
    }

    /// <summary>
    /// One directory attribute: its name, the operation to apply, the type and the values.
    /// </summary>
    public class ArsAttribute : IEnumerable
    {
        private readonly List<object> _values = new List<object>();

        public ArsAttribute(string name, ArsAttributeType type, ArsAttributeOperation operation, params object[] values)
        {
            Name = name;
            Type = type;
            Operation = operation;
            if (values != null)
                _values.AddRange(values);
        }

        public string Name { get; private set; }

        public ArsAttributeOperation Operation { get; private set; }

        public ArsAttributeType Type { get; private set; }

        public int Count
        {
            get { return _values.Count; }
        }

        /// <summary>
        /// The first value as text, or null when the attribute has no values.
        /// </summary>
        public string StringValue
        {
            get { return (_values.Count == 0 || _values[0] == null) ? null : _values[0].ToString(); }
        }

        /// <summary>
        /// The first value as a SID, read from its binary form or from its "S-1-..." text.
        /// </summary>
        public SecurityIdentifier GetSidValue()
        {
            if (_values.Count == 0 || _values[0] == null)
                return null;
            byte[] binary = _values[0] as byte[];
            return binary != null ? new SecurityIdentifier(binary, 0) : new SecurityIdentifier(_values[0].ToString());
        }

        public IEnumerator GetEnumerator()
        {
            return _values.GetEnumerator();
        }
    }

    /// <summary>
    /// Attributes in the order they were added; a name may stand more than once, and look-ups by
    /// name give its first entry. Names ignore case as LDAP does.
    /// </summary>
    public class ArsAttributeCollection : IEnumerable<ArsAttribute>
    {
        private readonly List<ArsAttribute> _attributes = new List<ArsAttribute>();

        protected ArsAttributeCollection()
        {
        }

        public int Count
        {
            get { return _attributes.Count; }
        }

        /// <summary>
        /// Null when there is no attribute of that name.
        /// </summary>
        public ArsAttribute this[string name]
        {
            get { return _attributes.Find(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        /// <summary>
        /// The first value of the attribute as text, or null when the attribute is absent.
        /// </summary>
        public string GetStringValue(string name)
        {
            ArsAttribute attribute = this[name];
            return attribute == null ? null : attribute.StringValue;
        }

        /// <summary>
        /// Appends the attribute after those already held, also when one of the same name is there.
        /// </summary>
        public void Add(ArsAttribute attribute)
        {
            ActiveRoles.Common.ExceptionHelpers.ThrowIfNull(attribute, "attribute");
            _attributes.Add(attribute);
        }

        public void CopyTo(ArsAttributeCollection destination)
        {
            ActiveRoles.Common.ExceptionHelpers.ThrowIfNull(destination, "destination");
            foreach (ArsAttribute attribute in _attributes)
                destination.Add(attribute);
        }

        public IEnumerator<ArsAttribute> GetEnumerator()
        {
            return _attributes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SimpleArsAttributeCollection : ArsAttributeCollection
    {
        public SimpleArsAttributeCollection()
        {
        }
    }

    /// <summary>
    /// A set of attribute names; names ignore case.
    /// </summary>
    public class ArsAttributeNameCollection : IEnumerable<string>
    {
        private readonly List<string> _names = new List<string>();

        protected ArsAttributeNameCollection()
        {
        }

        public int Count
        {
            get { return _names.Count; }
        }

        public void Add(string name)
        {
            ActiveRoles.Common.ExceptionHelpers.ThrowIfNullOrEmpty(name, "name");
            if (!_names.Exists(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
                _names.Add(name);
        }

        public void CopyTo(string[] array, int index)
        {
            _names.CopyTo(array, index);
        }

        public void CopyTo(ArsAttributeNameCollection destination)
        {
            ActiveRoles.Common.ExceptionHelpers.ThrowIfNull(destination, "destination");
            foreach (string name in _names)
                destination.Add(name);
        }

        public IEnumerator<string> GetEnumerator()
        {
            return _names.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SimpleArsAttributeNameCollection : ArsAttributeNameCollection
    {
        public SimpleArsAttributeNameCollection()
        {
        }
    }
}
