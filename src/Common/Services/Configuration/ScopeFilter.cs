using System;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// Base class for filters that select the objects in the scope of a workflow
    /// </summary>
    [XmlInclude(typeof(IncludeContainerScopeFilter))]
    public abstract class ScopeFilter
    {
        /// <summary>
        /// Identifies the type of the scope enclosed in derived classes
        /// </summary>
        public abstract string ScopeType
        {
            get;
        }

        /// <remarks/>
        public abstract bool IsValid();
    }

    /// <summary>
    /// Selects the objects in a container, identified by its Guid, and below it.
    /// </summary>
    public class IncludeContainerScopeFilter : ScopeFilter
    {
        private Guid _container;

        /// <remarks/>
        public IncludeContainerScopeFilter()
        {
        }

        /// <remarks/>
        public IncludeContainerScopeFilter(Guid container)
        {
            _container = container;
        }

        /// <inheritdoc />
        [XmlIgnore]
        public override string ScopeType
        {
            get { return ScopeFilterType.IncludeContainer; }
        }

        /// <summary>
        /// Gets/sets the Guid of the container
        /// </summary>
        [XmlAttribute("guid")]
        public Guid Container
        {
            get { return _container; }
            set { _container = value; }
        }

        /// <inheritdoc />
        public override bool IsValid()
        {
            return _container != Guid.Empty;
        }
    }
}
