using System;
using System.Linq;
using System.Security.Principal;
using System.Xml;

using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// Converts workflow parameter values between their object form and their XML objects, using
    /// the parameter syntax to pick a string format and hiding secure string values behind a
    /// placeholder.
    /// </summary>
    public class WorkflowParametersSerializationHelper
    {
        /// <summary>
        /// Shown in place of a secret value; once IsEncrypted is set, the real content is held only
        /// in EncryptedValue.
        /// </summary>
        public const string EncryptedPlaceHolder = "********";

        /// <summary>
        /// Builds the XML form of one value. A "SecureString" value that is not yet encrypted gets
        /// encrypted here, but only when an encryption provider is set.
        /// </summary>
        public static XmlWorkflowParameterValue ConvertWorkflowParameterValueToXmlObject(
            WorkflowParameterValue value, string syntax)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            var result = new XmlWorkflowParameterValue();

            result.IsEncrypted = value.IsEncrypted;
            result.EncryptedValue = value.EncryptedValue;

            // Conversion runs before the encryption check, so the clear text briefly sits in
            // result.Value until the placeholder replaces it.
            result.Value = ConvertParameterValueToString(value.Value, syntax);

            // Values that are already encrypted keep the EncryptedValue they came with and are not
            // encrypted again.
            if (syntax == "SecureString" && !value.IsEncrypted)
            {
                // let's encrypt the value
                IXmlObjectEncryption encryption = RequestSerializationHelpers.Encryption;
                // With no encryption provider the secure value is written in clear text, because
                // the string from the conversion above is left as it is.
                if (encryption != null)
                {
                    // The placeholder goes into Value so that the XML never holds the secret in
                    // readable form.
                    result.Value = EncryptedPlaceHolder;
                    result.IsEncrypted = true;
                    // A Value that is not a string becomes null through the "as" cast before it is
                    // encrypted.
                    result.EncryptedValue = encryption.EncryptString(value.Value as string);
                }
            }

            return result;
        }

        /// <summary>
        /// Reverses ConvertWorkflowParameterValueToXmlObject. An encrypted value keeps only its
        /// cipher text and the placeholder, and it is never decrypted here.
        /// </summary>
        public static WorkflowParameterValue ConvertWorkflowParameterValueFromXmlObject(
            XmlWorkflowParameterValue xmlObject, string syntax)
        {
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            if (syntax == null)
                throw new ArgumentNullException("syntax");

            var result = new WorkflowParameterValue();

            result.IsEncrypted = xmlObject.IsEncrypted;

            // The stored Value of an encrypted entry is ignored, so whatever it holds never
            // reaches the object model.
            if (xmlObject.IsEncrypted)
            {
                result.Value = EncryptedPlaceHolder;
                result.EncryptedValue = xmlObject.EncryptedValue;
            }
            else
            {
                result.Value = ConvertStringToParameterValue(xmlObject.Value, syntax);
            }

            return result;
        }

        /// <summary>
        /// Copies the script and function references and converts each value with the same syntax.
        /// Null entries in Values are skipped.
        /// </summary>
        public static XmlWorkflowParameterValueDefinition ConvertWorkflowParameterValueDefinitionToXmlObject(
            WorkflowParameterValueDefinition valueDefinition, string syntax)
        {
            if (valueDefinition == null)
                throw new ArgumentNullException("valueDefinition");

            var result = new XmlWorkflowParameterValueDefinition();
            
            result.IsScriptSource = valueDefinition.IsScriptSource;
            result.ScriptGuid = valueDefinition.ScriptGuid;
            result.Function = valueDefinition.Function;

            foreach (var value in valueDefinition.Values.Where(e => e != null))
                result.Values.Add(ConvertWorkflowParameterValueToXmlObject(value, syntax));

            return result;
        }

        /// <summary>
        /// The inverse of ConvertWorkflowParameterValueDefinitionToXmlObject. A null
        /// xmlObject.Values would throw when the loop starts.
        /// </summary>
        public static WorkflowParameterValueDefinition ConvertWorkflowParameterValueDefinitionFromXmlObject(
            XmlWorkflowParameterValueDefinition xmlObject, string syntax)
        {
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            var result = new WorkflowParameterValueDefinition();

            result.IsScriptSource = xmlObject.IsScriptSource;
            result.ScriptGuid = xmlObject.ScriptGuid;
            result.Function = xmlObject.Function;

            foreach (var value in xmlObject.Values)
                result.Values.Add(ConvertWorkflowParameterValueFromXmlObject(value, syntax));

            return result;
        }

        /// <summary>
        /// Parses a stored string into the typed value for its syntax. Unknown syntaxes return the
        /// string unchanged, and a null value returns null.
        /// </summary>
        public static object ConvertStringToParameterValue(string value, string syntax)
        {
            if (string.IsNullOrEmpty(syntax))
                throw new ArgumentException("syntax");

            if (value == null)
                return null;

            // The value is read in UTC mode, so a time with an offset, for example
            // "2020-01-01T02:00:00+02:00", is turned into 00:00 UTC.
            if (syntax == "DateTime")
                return XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Utc);

            if (syntax == "ObjectGUID")
                return XmlConvert.ToGuid(value);

            // Throws if the string is not in SDDL SID form, for example "S-1-5-32-544".
            if (syntax == "SID")
                return new SecurityIdentifier(value);

            return value;
        }

        /// <summary>
        /// Formats a value as a string for its syntax. It only uses the special format when the
        /// runtime type matches, and otherwise falls back to ToString().
        /// </summary>
        public static string ConvertParameterValueToString(object value, string syntax)
        {
            if (syntax == null)
                throw new ArgumentNullException("syntax");

            if (value == null)
                return null;

            // A DateTime is written in UTC so that ConvertStringToParameterValue reads back the
            // same instant.
            if (syntax == "DateTime" && value is DateTime)
                return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.Utc);

            if (syntax == "ObjectGUID" && value is Guid)
                return XmlConvert.ToString((Guid)value);

            if (syntax == "SID" && value is SecurityIdentifier)
                return value.ToString();

            return value.ToString();
        }

        /// <summary>Gets a string representation of a value that is intended for use in reports.</summary>
        /// <param name="value">A value to get a string representation of.</param>
        /// <param name="syntax">Syntax of the value.</param>
        /// <returns>A string representation of the specified value, suitable for use in reports.</returns>
        /// <remarks>Sensitive information, such as secure strings, has special handling and only values with
        /// no sensitive content are displayed in clear text.</remarks>
        public static string GetParameterValueForReport(object value, string syntax)
        {
            if (syntax == null)
                throw new ArgumentNullException("syntax");

            // The placeholder is returned whatever the value is, so secure strings never show up
            // in reports, even when they are not encrypted.
            if (syntax == "SecureString")
                return EncryptedPlaceHolder;

            return ConvertParameterValueToString(value, syntax);
        }
    }

    /// <summary>Represents a workflow parameter value.</summary>
    public class WorkflowParameterValue
    {
        public object Value { get; set; }
        public string EncryptedValue { get; set; }
        public bool IsEncrypted { get; set; }

        /// <summary>
        /// Makes a shallow copy, so a reference-type Value such as a SecurityIdentifier is shared
        /// with the original.
        /// </summary>
        public WorkflowParameterValue Clone()
        {
            return new WorkflowParameterValue
                {
                    Value = this.Value,
                    EncryptedValue = this.EncryptedValue,
                    IsEncrypted = this.IsEncrypted
                };
        }
    }

    /// <summary>
    /// Represents a workflow parameter value definition, that is a workflow parameter value
    /// or another means to define the value of a workflow parameter.
    /// </summary>
    public class WorkflowParameterValueDefinition
    {
        public bool IsScriptSource { get; set; }
        public Guid? ScriptGuid { get; set; }

        /// <summary>Gets or sets name of the built-in function being referenced by this
        /// workflow parameter value definition.</summary>
        public string Function { get; set; }

        /// <summary>
        /// The list has no setter and is always non-null. Null entries are allowed, and the clone
        /// and conversion code skips them.
        /// </summary>
        public System.Collections.Generic.List<WorkflowParameterValue> Values
        {
            get { return _values; }
        }

        /// <summary>Gets or sets the single value of workflow parameter.</summary>
        /// <remarks>The last value in <see cref="Values"/> is returned or replaced; if there
        /// are no values, setting this property adds the value.</remarks>
        public WorkflowParameterValue Value
        {
            get { return _values.Count > 0 ? _values[_values.Count - 1] : null; }

            set
            {
                // Only the last entry is replaced, so any earlier values in a multi-valued list
                // stay where they are.
                if (_values.Count > 0)
                    _values[_values.Count - 1] = value;
                else
                    _values.Add(value);
            }
        }

        public WorkflowParameterValueDefinition Clone()
        {
            var result = new WorkflowParameterValueDefinition();
            result.IsScriptSource = this.IsScriptSource;
            result.ScriptGuid = this.ScriptGuid;
            result.Function = this.Function;
            // Null values are dropped, so the clone can have fewer entries than the source.
            result.Values.AddRange(this.Values.Where(e => e != null).Select(e => e.Clone()));

            return result;
        }

        private readonly System.Collections.Generic.List<WorkflowParameterValue> _values
            = new System.Collections.Generic.List<WorkflowParameterValue>();
    }
}
