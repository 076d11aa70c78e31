using System.Xml.Serialization;

using ActiveRoles.Common.Services.Configuration.Activities;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Describes control used in <see cref="ActivitySettings"/> and its child classes
    /// </summary>
    public class ControlDefinition
    {
        /// <summary>
        /// Gets or sets a value corresponding to the UI element id.
        /// </summary>
        /// <value>
        /// Unique UI element name.
        /// </value>
        [XmlAttribute("name")]
        public string Name
        { get; set; }

        /// <summary>
        /// Gets or sets a value corresponding to the action to be performed over the UI element.
        /// The permitted actions depend on the UI element type.
        /// </summary>
        /// <value>
        /// A <see cref="ControlAction"/> value indicating action to be performed over the UI element.
        /// </value>
        [XmlAttribute("action")]
        public ControlAction Action
        { get; set; }

        /// <summary>
        /// Gets or sets a value corresponding to the value to be set to the UI element.
        /// Depending on the UI element type and <see cref="ControlAction"/> values this attribute value may be required or ignored.
        /// </summary>
        /// <value>
        /// A value corresponding to the value to be set to the UI element.
        /// </value>
        [XmlAttribute("value")]
        public string Value
        { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlDefinition"/> class.
        /// </summary>
        public ControlDefinition()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlDefinition"/> class by using data from the specified
        /// <see cref="ControlDefinition"/> instance.
        /// </summary>
        /// <param name="definition">A <see cref="ControlDefinition"/> instance with which to populate the current instance.</param>
        public ControlDefinition(ControlDefinition definition)
        {
            // The copy expects a non-null definition. Name, Action and Value are an immutable
            // string, an enum and an immutable string, so this member-wise copy is already a full
            // deep copy.
            Name = definition.Name;
            Action = definition.Action;
            // A null Value stays null, and the serializer then omits the value attribute, which
            // differs from writing an empty attribute.
            Value = definition.Value;
        }
    }
}
