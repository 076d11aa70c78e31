/*
 * Pairs an ArsWorkflow with its ArsScheduledWorkflowSettings and serializes the pair as Workflow
 * and Settings elements through one static XmlSerializer. ToXml(string) writes indented XML
 * without a declaration, and FromXml(string) reads through an XmlTextReader with resolution turned
 * off. The public parameterless constructor lets XmlSerializer create instances.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration {
    public class ArsScheduledWorkflow
	{
		public ArsScheduledWorkflow(
			ArsWorkflow workflow,
			ArsScheduledWorkflowSettings settings)
		{
			_workflow = workflow;
			_settings = settings;
		}

		public ArsScheduledWorkflow()
		{
		}

		/// <summary>
		/// Derived from the workflow and left out of the XML; when there is no workflow it returns
		/// Guid.Empty.
		/// </summary>
		[XmlIgnore]
		public Guid Guid
		{
			get
			{
				if (this.Workflow == null)
					return Guid.Empty;
				return this.Workflow.Guid;
			}
		}

		[XmlElement("Workflow")]
		public ArsWorkflow Workflow
		{
			get { return _workflow; }
			set { _workflow = value; }
		}

		[XmlElement("Settings")]
		public ArsScheduledWorkflowSettings Settings
		{
			get { return _settings; }
			set { _settings = value; }
		}

		private ArsWorkflow _workflow;
		private ArsScheduledWorkflowSettings _settings;

		public string ToXml()
		{
			StringBuilder stringBuilder = new StringBuilder();
			using (XmlWriter xw = XmlWriter.Create(
				stringBuilder,
				new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
			{
				ToXml(xw);
			}
			return stringBuilder.ToString();
		}

		public void ToXml(XmlWriter destination)
		{
			serializer.Serialize(destination, this);
		}

		public static ArsScheduledWorkflow FromXml(XmlReader source)
		{
			return (ArsScheduledWorkflow)serializer.Deserialize(source);
		}

		public static ArsScheduledWorkflow FromXml(string xml)
		{
			using (StringReader sr = new StringReader(xml))
			{
				using (XmlTextReader reader = new XmlTextReader(sr))
				{
					// A null resolver stops the reader from fetching external DTDs or entities
					// that the input refers to.
					reader.XmlResolver = null;
					return FromXml(reader);
				}
			}
		}

		#region Private fields
		private static XmlSerializer serializer = new XmlSerializer(typeof(ArsScheduledWorkflow));

		#endregion
	}
}
