/*
 * Base class for the ExecuteOperationAction and ExecuteTaskAction requests. It holds an action
 * name, a string-to-string parameter map and an attribute collection.
 */
using System;
using System.Collections.Generic;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public abstract class ExecuteActionRequest : Request
    {
        private Dictionary<string, string> _parameters = new Dictionary<string, string>();
        private ArsAttributeCollection _attributes = new SimpleArsAttributeCollection();

        public ExecuteActionRequest(string requestType)
            : base(requestType)
        {
        }

        public string Action
        {
            get; set;
        }

        /// <summary>
        /// The dictionary is returned itself, not a copy, so callers fill it in place; adding an
        /// existing key with Add throws ArgumentException.
        /// </summary>
        public Dictionary<string, string> Parameters
        {
            get { return _parameters; }
        }

        public ArsAttributeCollection Attributes
        {
            get { return _attributes; }
        }
    }
}
