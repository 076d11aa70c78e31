/*
 * Named request controls and a collection that keeps at most one control per name, with names
 * matched ordinally and without regard to case. Controls are built only through Create, which
 * passes the name to ExceptionHelpers.ThrowIfNullOrEmpty first. Add removes any control of a
 * matching name before appending, so adding "Foo" after "foo" leaves one entry, the later one.
 * EmptyArsControlCollection turns IsReadOnly on, so every Add on its shared instance goes to
 * ExceptionHelpers.ThrowReadOnlyCollection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ActiveRoles.Common;

namespace ActiveRoles.Requests
{
    /// <summary>
    /// A named control that travels with a request or a response; its value may be null.
    /// </summary>
    public class ArsControl
    {
        /// <summary>
        /// Private so that every control passes the name check in Create.
        /// </summary>
        private ArsControl(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }

        public static ArsControl Create(string name)
        {
            return Create(name, null);
        }

        public static ArsControl Create(string name, string value)
        {
            ExceptionHelpers.ThrowIfNullOrEmpty(name, "name");
            return new ArsControl(name, value);
        }
    }

    /// <summary>
    /// Controls by name; adding a control replaces one of the same name.
    /// </summary>
    public class ArsControlCollection : IEnumerable<ArsControl>
    {
        private readonly List<ArsControl> _controls = new List<ArsControl>();

        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        public int Count
        {
            get { return _controls.Count; }
        }

        /// <summary>
        /// Null when there is no control of that name.
        /// </summary>
        public ArsControl this[string name]
        {
            // Find returns the first match, and Add keeps names unique, so at most one control can
            // match.
            get { return _controls.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public string GetString(string name)
        {
            ArsControl control = this[name];
            return control == null ? null : control.Value;
        }

        public void Add(ArsControl control)
        {
            if (IsReadOnly)
                ExceptionHelpers.ThrowReadOnlyCollection();
            ExceptionHelpers.ThrowIfNull(control, "control");
            // Removing before appending moves a replaced name to the end, so enumeration follows
            // the order of each name's latest Add.
            _controls.RemoveAll(c => string.Equals(c.Name, control.Name, StringComparison.OrdinalIgnoreCase));
            _controls.Add(control);
        }

        /// <summary>
        /// Each control goes through destination.Add, so it replaces a same-name control in the
        /// destination and meets the destination's read-only check.
        /// </summary>
        public void CopyTo(ArsControlCollection destination)
        {
            foreach (ArsControl control in _controls)
                destination.Add(control);
        }

        public IEnumerator<ArsControl> GetEnumerator()
        {
            return _controls.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The controls of a response that carries none: always empty and read-only.
    /// </summary>
    public class EmptyArsControlCollection : ArsControlCollection
    {
        private static readonly EmptyArsControlCollection _instance = new EmptyArsControlCollection();

        private EmptyArsControlCollection()
        {
        }

        public static EmptyArsControlCollection Instance
        {
            get { return _instance; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }
    }

    public static class ControlNames
    {
        public const string ScheduledOperationSetTime = "ScheduledOperationSetTime";
    }

    public static class ControlValues
    {
        public const string Now = "Now";
        public const string Never = "Never";
    }
}
