/*
 * Provides a string collection whose items are unique regardless of case and which can be locked
 * against change. UniqueStringCollection uses each string as its own key, so KeyedCollection
 * rejects a second string that is equal under invariant-culture, ignore-case comparison. Every
 * insert, set, remove and clear first checks the read-only flag, which MakeReadOnly sets. Once the
 * flag is set, these calls throw. AttributeNameCollection adds only a property that treats an
 * empty collection as all attributes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services
{
    public abstract class UniqueStringCollection
        : KeyedCollection<string, string>, ICollection<string>
    {
        #region Construction

        internal UniqueStringCollection()
            : base(StringComparer.InvariantCultureIgnoreCase)
        {
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// One-way: nothing here clears the flag, so the collection stays read-only after this
        /// call.
        /// </summary>
        internal void MakeReadOnly()
        {
            _isReadOnly = true;
        }
        #endregion

        #region Protected methods

        protected override string GetKeyForItem(string item)
        {
            return item;
        }

        protected override void InsertItem(int index, string item)
        {
            if (_isReadOnly)
                ExceptionHelpers.ThrowReadOnlyCollection();

            // Null items are refused here, while duplicates are rejected by the base class.
            ExceptionHelpers.ThrowIfNull(item, "item");
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            if (_isReadOnly)
                ExceptionHelpers.ThrowReadOnlyCollection();

            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            if (_isReadOnly)
                ExceptionHelpers.ThrowReadOnlyCollection();

            base.ClearItems();
        }

        protected override void SetItem(int index, string item)
        {
            if (_isReadOnly)
                ExceptionHelpers.ThrowReadOnlyCollection();

            ExceptionHelpers.ThrowIfNull(item, "item");
            base.SetItem(index, item);
        }
        #endregion

        #region Private fields

        private bool _isReadOnly;
        #endregion

        #region ICollection<string> members

        bool ICollection<string>.IsReadOnly
        {
            get { return _isReadOnly; }
        }

        /// <summary>
        /// Both explicit members forward to the key-based overloads, so lookups and removals
        /// through ICollection&lt;string&gt; also ignore case. Remove still passes through
        /// RemoveItem and its read-only check.
        /// </summary>
        bool ICollection<string>.Contains(string e)
        {
            return base.Contains(e);
        }

        bool ICollection<string>.Remove(string e)
        {
            return base.Remove(e);
        }
        #endregion
    }

    public class AttributeNameCollection : UniqueStringCollection
    {
        #region Construction

        public AttributeNameCollection()
        {
        }
        #endregion

        #region AllAttributes

        /// <summary>
        /// Indicates whether the collection contains all attribute names.
        /// </summary>
        [XmlIgnore]
        public bool AllAttributes
        {
            // An empty collection means no restriction, so a collection with every name removed
            // reads as all attributes, not none.
            get { return Count == 0; }
        }
        #endregion
    }
}
