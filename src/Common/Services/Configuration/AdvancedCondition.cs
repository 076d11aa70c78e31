using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
  /// <summary>
  /// Base class for all advanced workflow conditions.
  /// </summary>
  [
    XmlInclude(typeof(ScriptCondition)),
    XmlInclude(typeof(NotOrAdvancedCondition)), XmlInclude(typeof(NotAndAdvancedCondition)),
    XmlInclude(typeof(TokenCondition)),
    XmlInclude(typeof(PropertyCondition)),
    XmlInclude(typeof(AndAdvancedCondition)), XmlInclude(typeof(OrAdvancedCondition))
  ]
  public abstract class AdvancedCondition
  {
    /// <summary>
    /// One list holds the child conditions; SubconditionsArray copies it out and fills it back in
    /// for XML.
    /// </summary>
    private readonly IList<AdvancedCondition> _subconditions = new List<AdvancedCondition>();

    /// <summary>
    /// Built for the base type; the XmlInclude attributes let it read and write every listed
    /// subclass.
    /// </summary>
    private static readonly XmlSerializer _serializer =
      new XmlSerializer(typeof(AdvancedCondition));

    /// <summary>
    /// Gets the subconditions.
    /// </summary>
    [XmlIgnore]
    public IList<AdvancedCondition> Subconditions
    {
      get
      {
        return _subconditions;
      }
    }

    /// <summary>
    /// The element name picks the subclass when reading, so each name has to stay paired with its
    /// type.
    /// </summary>
    [XmlElement("And", typeof(AndAdvancedCondition))]
    [XmlElement("Or", typeof(OrAdvancedCondition))]
    [XmlElement("NotAnd", typeof(NotAndAdvancedCondition))]
    [XmlElement("NotOr", typeof(NotOrAdvancedCondition))]
    [XmlElement("PropertyCondition", typeof(PropertyCondition))]
    [XmlElement("TokenCondition", typeof(TokenCondition))]
    [XmlElement("ScriptCondition", typeof(ScriptCondition))]
    public AdvancedCondition[] SubconditionsArray
    {
      get
      {
        // Hands out a copy, so changing the array does not change the list.
        AdvancedCondition[] ret = new AdvancedCondition[_subconditions.Count];
        _subconditions.CopyTo(ret, 0);
        return ret;
      }
      set
      {
        // Assigning replaces the existing children; null leaves the list empty.
        if (_subconditions.Count > 0)
          _subconditions.Clear();

        if (value == null)
          return;

        foreach (AdvancedCondition subcondition in value)
          _subconditions.Add(subcondition);
      }
    }

    /// <summary>
    /// Serializes the object to an XML-formatted string
    /// that is returned by this method.
    /// </summary>
    public string ToXml()
    {
      System.Text.StringBuilder sb =
        new System.Text.StringBuilder();
      System.Xml.XmlWriterSettings settings =
        new System.Xml.XmlWriterSettings();
      settings.Indent = true;
      settings.OmitXmlDeclaration = true;
      using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(sb, settings))
        this.ToXml(writer);
      return sb.ToString();
    }

    /// <summary>
    /// Serializes the object to an XML data using the specified XmlWriter.
    /// </summary>
    /// <param name="destination">
    /// The XmlWriter instance used to write the XML document
    /// that represents the object state.
    /// </param>
    public void ToXml(XmlWriter destination)
    {
      _serializer.Serialize(destination, this);
    }

    /// <summary>
    /// Deserializes an object from an XML data using the specified XmlReader.
    /// </summary>
    /// <param name="source">
    /// The XmlReader instance providing access to the XML document
    /// that represents the object state.
    /// </param>
    public static AdvancedCondition FromXml(XmlReader source)
    {
      return (AdvancedCondition)_serializer.Deserialize(source);
    }

    /// <summary>
    /// Deserializes an object from an XML-formatted string.
    /// </summary>
    /// <param name="xml">
    /// An XML-formatted string representing the object state.
    /// </param>
    public static AdvancedCondition FromXml(string xml)
    {
      using (StringReader reader = new StringReader(xml))
      using (XmlTextReader xmlReader = new XmlTextReader(reader))
      {
        // Turning off the resolver stops the reader from fetching external entities or DTDs while
        // parsing.
        xmlReader.XmlResolver = null;
        return FromXml(xmlReader);
      }
    }
  } // class AdvancedCondition

}
