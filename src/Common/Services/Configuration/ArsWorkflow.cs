/*
 * Describes a workflow: its GUID, name, XAML body, initialization script, start conditions and run
 * settings. The class serializes itself directly with XmlSerializer, writing guid and name as
 * attributes and the rest as elements. Priority, Parameters and IsApprovalWorkflow are marked
 * XmlIgnore, so they are not written out. After FromXml they hold their defaults: 0, an empty list
 * and false. Comparer orders workflows by name only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    public class ArsWorkflow
    {
        public static IComparer<ArsWorkflow> Comparer => _workflowComparer;

        /// <summary>
        /// Settings is created here so that a new workflow runs as the service account until told
        /// otherwise.
        /// </summary>
        public ArsWorkflow()
        {
            Settings = new WorkflowSettings();
        }

        [XmlAttribute( "guid" )]
        public Guid Guid
        {
            get
            {
                return _guid;
            }

            set
            {
                _guid = value;
            }
        }

        [XmlAttribute( "name" )]
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        [XmlElement( "Xaml" )]
        public string Xaml
        {
            get
            {
                return _xaml;
            }

            set
            {
                _xaml = value;
            }
        }

        [XmlElement( "InitializationScript" )]
        public string InitializationScript { get; set; }

        [XmlIgnore]
        public int Priority
        {
            get
            {
                return _priority;
            }

            set
            {
                _priority = value;
            }
        }

        [XmlElement( "Conditions" )]
        public ArsWorkflowConditions Conditions
        {
            get
            {
                return _conditions;
            }

            set
            {
                // Null is refused, so Conditions always holds an object. It starts as an empty
                // ArsWorkflowConditions.
                if ( value == null )
                    throw new ArgumentNullException( "Conditions" );

                _conditions = value;
            }
        }

        [XmlElement( "Settings" )]
        public WorkflowSettings Settings { get; set; }

        [XmlIgnore]
        public List<WorkflowParameterDefinition> Parameters => _parameters;

        [XmlIgnore]
        public bool IsApprovalWorkflow { get; set; }

        public string ToXml()
        {
            StringBuilder result = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // The output is indented and carries no XML declaration, so it can be embedded in
            // other XML text.
            settings.OmitXmlDeclaration = true;

            using ( XmlWriter xmlWriter = XmlWriter.Create( result, settings ) )
            {
                ToXml( xmlWriter );
            }
            return result.ToString();
        }

        public void ToXml( XmlWriter destination )
        {
            serializer.Serialize( destination, this );
        }

        public static ArsWorkflow FromXml( XmlReader source )
        {
            return ( ArsWorkflow ) serializer.Deserialize( source );
        }

        public static ArsWorkflow FromXml( string xml )
        {
            using ( System.IO.StringReader stringReader = new System.IO.StringReader( xml ) )
            using ( XmlTextReader xmlReader = new XmlTextReader( stringReader ) )
            {
                // Turning off the resolver keeps external DTDs and entities in the input from
                // being loaded.
                xmlReader.XmlResolver = null;
                return FromXml( xmlReader );
            }
        }

        // Encapsulates comparison of ArsWorkflow objects.
        private class _WorkflowComparer: IComparer<ArsWorkflow>
        {
            public int Compare( ArsWorkflow left, ArsWorkflow right )
            {
                // Uses an ordinal comparison that ignores case, so "Approve" and "APPROVE" compare
                // equal. Passing a null workflow throws NullReferenceException.
                return string.Compare( left.Name, right.Name, StringComparison.OrdinalIgnoreCase );
            }
        }

        private static readonly XmlSerializer serializer =
            new XmlSerializer( typeof( ArsWorkflow ) );

        private static readonly IComparer<ArsWorkflow> _workflowComparer = new _WorkflowComparer();

        private Guid _guid;
        private string _name;
        private string _xaml;
        private int _priority;

        private ArsWorkflowConditions _conditions = new ArsWorkflowConditions();

        private readonly List<WorkflowParameterDefinition> _parameters =
            new List<WorkflowParameterDefinition>();
    }
}
