/*
 * Read-only wrappers that turn workflow parameters and directory attributes into display strings
 * for notification tokens. A lookup that misses does not throw: a missing parameter yields null
 * and a missing attribute yields an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ActiveRoles.Common.Services.Configuration
{
    public class SafeParameterCollection
    {
        private const string ParameterValuesDelimiter = "; ";
        /// <summary>
        /// Names are matched case-insensitively.
        /// </summary>
        private readonly Dictionary<string, WorkflowParameterDefinition> _pars =
           new Dictionary<string, WorkflowParameterDefinition>(StringComparer.OrdinalIgnoreCase);

        public SafeParameterCollection(IEnumerable<WorkflowParameterDefinition> pars)
        {
            if (pars == null) return;
            foreach (var par in pars)
            {
                // When two definitions share a name, ignoring case, the later one wins.
                _pars[par.Name] = par;
            }
        }

        public string this[string name]
        {
            get
            {
                WorkflowParameterDefinition parameter;
                if (!_pars.TryGetValue(name, out parameter)) return null;
                var result = new StringBuilder();
                AppendParameterValues(parameter, result);
                return result.ToString();
            }
        }

        private static IEnumerable<string> GetParameterImage(WorkflowParameterDefinition parameter)
        {
            // Each default value is rendered according to the parameter's syntax.
            return parameter.DefaultValue.Values
                .Select(value => WorkflowParametersSerializationHelper.GetParameterValueForReport(value.Value, parameter.Syntax));
        }

        private static void AppendParameterValues(WorkflowParameterDefinition parameter, StringBuilder result)
        {
            int index = 0;
            foreach (var valueRepresentation in GetParameterImage(parameter))
            {
                // Values A, B and C give "A; B; C". A parameter with no values gives an empty
                // string.
                if (index++ != 0) result.Append(ParameterValuesDelimiter);
                result.AppendFormat("{0}", valueRepresentation);
            }
        }
    }

    public class SafeAttributeCollection
    {
        private readonly ArsAttributeCollection _attributes;

        public SafeAttributeCollection(ArsAttributeCollection attributes)
        {
            // A null collection becomes an empty one, so Property never needs a null check.
            _attributes = attributes ?? new SimpleArsAttributeCollection();
        }

        public object Property(string name)
        {
            var attribute = _attributes[name];
            if (attribute == null) return string.Empty;
            var str = new System.Text.StringBuilder();
            OperationContext.AppendAttributeValues(attribute, ref str);
            return str.ToString();
        }
    }
}
