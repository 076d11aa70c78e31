using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Base class for any activity settings classes.
    /// </summary>
    public abstract class ActivitySettings : ICloneable
    {
        /// <summary>
        /// Creates a deep copy of the <see cref="ActivitySettings"/> instance.
        /// </summary>
        /// <returns>A deep copy of the <see cref="ActivitySettings"/> instance.</returns>
        public abstract object Clone();

        #region Properties

        /// <summary>
        /// Gets or sets a value that indicates whether the activity security settings
        /// are defined by the administrator directly.
        /// </summary>
        /// <value>
        ///   <b>true</b> if the administrator defines the security settings directly;
        ///   otherwise, <b>false</b>. The default value is <b>false</b>.
        /// </value>
        /// <seealso cref="SecurityContext"/>
        [XmlElement("OverrideSecurityContext")]
        public bool OverrideSecurityContext
        { get; set; }

        /// <summary>
        /// Gets or sets the activity security settings.
        /// </summary>
        /// <value>
        /// An <see cref="ActivitySecurityContextOptions"/> value that holds the data about activity security settings.
        /// </value>
        /// <remarks>
        /// <para><see cref="ActivitySecurityContextOptions"/> instance allows to specify
        /// who should execute operations meeting the specified criterion of activation.</para>
        /// </remarks>
        [XmlElement("ActivitySecurityContext")]
        public ActivitySecurityContextOptions SecurityContext
        { get; set; }

        /// <summary>
        /// Gets or sets a collection of the activity controls.
        /// </summary>
        /// <value>
        /// A <see cref="List{T}"/> type collection of <see cref="ControlDefinition"/> objects.
        /// </value>
        [XmlArrayItem("Control")]
        [XmlArray("Controls")]
        public List<ControlDefinition> Controls
        { get; set; }

        #endregion Properties

        #region .ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivitySettings"/> class.
        /// </summary>
        protected ActivitySettings()
        {
            // Starting with an empty list lets the XML serializer and the copy constructor append
            // controls without a null check, and a settings object with no controls serializes an
            // empty Controls element instead of omitting it.
            Controls = new List<ControlDefinition>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivitySettings"/> class by using data from the specified
        /// <see cref="ActivitySettings"/> instance.
        /// </summary>
        /// <param name="obj">An <see cref="ActivitySettings"/> instance with which to populate the current instance.</param>
        protected ActivitySettings(ActivitySettings obj)
        {
            // The copy constructor expects a non-null source and a non-null Controls list; a null
            // in either throws NullReferenceException before the copy finishes.
            OverrideSecurityContext = obj.OverrideSecurityContext;
            // SecurityContext is an enumeration value, so the clone gets its own copy.
            SecurityContext = obj.SecurityContext;
            // Each control is copied into a new ControlDefinition, so editing a control on the
            // clone leaves the source's controls unchanged; the order of the list is kept.
            Controls = obj.Controls.Select(control => new ControlDefinition(control)).ToList();
        }
        #endregion .ctor
    }
}
