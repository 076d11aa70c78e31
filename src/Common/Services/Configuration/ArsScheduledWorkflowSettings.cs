using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{

  /// <summary>
  /// Defines workflow scheduled task.
  /// </summary>
  public class ArsScheduledWorkflowSettings
  {
    static XmlSerializer serializer =
      new XmlSerializer(typeof(ArsScheduledWorkflowSettings));

    /// <summary>
    /// Each new task gets a fresh GUID unless XML supplies one.
    /// </summary>
    private Guid _guid = Guid.NewGuid();

    /// <summary>
    /// Marked XmlIgnore, so this flag is not saved and comes back false after a round trip.
    /// </summary>
    private bool _isDisabled = false;

    private ConcurrencyModes _ruleIfWorkflowAlreadyRunning =
      ConcurrencyModes.RunANewInstanceInParallel;

    private ArsSchedule _schedule = new ArsSchedule();

    private ArsStopExecution _stopExecution = new ArsStopExecution();

    // Specifies where the workflow that corresponds to the task is to be executed.
    private Guid _serverToExecute;

    /// <summary>
    /// Gets and sets the task's GUID.
    /// </summary>
    [XmlAttribute("guid")]
    public string GuidString
    {
      get { return _guid.ToString(); }
      // Throws a FormatException if the XML holds a malformed GUID.
      set { _guid = new Guid(value); }
    }

    /// <summary>
    /// Gets and sets whether the workflow scheduled task is disabled.
    /// </summary>
    [XmlIgnore]
    public bool IsDisabled
    {
      get { return _isDisabled; }
      set { _isDisabled = value; }
    }

    /// <summary>
    /// Gets and sets where the workflow is to be executed.
    /// </summary>
    [XmlElement("ServerToExecute")]
    public Guid ServerToExecute
    {
      get { return _serverToExecute; }
      set { _serverToExecute = value; }
    }

    /// <summary>
    /// Gets and sets the task's schedule.
    /// </summary>
    [XmlElement("Schedule")]
    public ArsSchedule Schedule
    {
      get { return _schedule; }
      set { _schedule = value; }
    }

    /// <summary>
    /// Gets and sets whether running the workflow on demand is not allowed.
    /// </summary>
    [XmlElement("onDemandExecutionDisallowed")]
    public bool OnDemandExecutionDisallowed { get; set; }

    /// <summary>
    /// Gets and sets what the server is to do when the workflow that
    /// corresponds to the task is already running and a new instance
    /// of the task is scheduled to run.
    /// </summary>
    [XmlElement("ConcurrencyMode")]
    public ConcurrencyModes ConcurrencyMode
    {
      get { return _ruleIfWorkflowAlreadyRunning; }
      set { _ruleIfWorkflowAlreadyRunning = value; }
    }

    /// <summary>
    /// Gets and sets parameters for stopping the workflow after a certain time.
    /// </summary>
    [XmlElement("StopExecution")]
    public ArsStopExecution StopExecution
    {
      get { return _stopExecution; }
      set { _stopExecution = value; }
    }

    /// <summary>
    /// Serializes the object to an XML-formatted string
    /// that is returned by this method.
    /// </summary>
    public string ToXml()
    {
      StringBuilder sb = new StringBuilder();
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = true;
      settings.OmitXmlDeclaration = true;
      using (XmlWriter writer = XmlWriter.Create(sb, settings))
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
      serializer.Serialize(destination, this);
    }

    /// <summary>
    /// Deserializes an object from an XML data using the specified XmlReader.
    /// </summary>
    /// <param name="source">
    /// The XmlReader instance providing access to the XML document
    /// that represents the object state.
    /// </param>
    public static ArsScheduledWorkflowSettings FromXml(XmlReader source)
    {
      return (ArsScheduledWorkflowSettings)serializer.Deserialize(source);
    }

    /// <summary>
    /// Deserializes an object from an XML-formatted string.
    /// </summary>
    /// <param name="xml">
    /// An XML-formatted string representing the object state.
    /// </param>
    public static ArsScheduledWorkflowSettings FromXml(string xml)
    {
      using (System.IO.StringReader reader = new System.IO.StringReader(xml))
      using (XmlTextReader xmlReader = new XmlTextReader(reader))
      {
        // Turning off the resolver stops the reader from fetching external entities or DTDs while
        // parsing.
        xmlReader.XmlResolver = null;
        return FromXml(xmlReader);
      }
    }

    /// <summary>
    /// Specifies how to proceed when the workflow that
    /// corresponds to the task is already running and a new instance
    /// of the task is scheduled to run.
    /// </summary>
    public enum ConcurrencyModes
    {
      /// <summary>
      /// Run a new instance of the workflow in parallel with the already
      /// running instance. Note that if the server has already reached
      /// the number of running workflow instances specified by its
      /// maximum workflow processing threads settings, then the server's
      /// "Delay" limitation comes into effect, and no more workflow instances
      /// can be started until the number of running instances goes down.
      /// </summary>
      RunANewInstanceInParallel = 0,

      /// <summary>
      /// Do not start any new instance of a workflow with the same GUID.
      /// </summary>
      DoNotStartANewInstance = 1
    }

    /// <summary>
    /// AllServers defines GUID of resource controller of virtual server.
    /// A server with this resource controller will execute all scheduled
    /// tasks.
    /// </summary>
    public static Guid AllServers = new Guid("ffffffff-ffff-ffff-ffff-ffffffffffff");
    /// -- ***************************************** --
    //  A subclass that allows to configure stopping a workflow after the
    //  specified time elapses since the start of the workflow execution.
    /// -- ***************************************** --
    public class ArsStopExecution
    {
      /// <summary>
      /// Constructor. Initializes a new instance of the ArsStopExecution
      /// class with the default property values.
      /// </summary>
      public ArsStopExecution()
      {
        // By default a run is stopped five minutes after it starts.
        Stop = true;
        DurationHours = 0;
        DurationMinutes = 5;
      }

      /// <summary>
      /// Constructor. Initializes a new instance of the ArsStopExecution
      /// class using the information from the specified ArsStopExecution
      /// instance.
      /// </summary>
      /// <param name="value">
      /// An ArsStopExecution instance that provides the information to
      /// initialize the new ArsStopExecution instance with.
      /// </param>
      public ArsStopExecution(ArsStopExecution value)
      {
        Stop = value.Stop;
        DurationHours = value.DurationHours;
        DurationMinutes = value.DurationMinutes;
      }

      /// <summary>
      // Gets and sets whether to enable stopping the workflow after the specified time elapses.
      /// </summary>
      [XmlAttribute("stop")]
      public bool Stop { get; set; }

      /// <summary>
      /// Gets and sets the number of hours that must elapse after the start of
      /// the workflow before the workflow can be stopped.
      /// </summary>
      [XmlAttribute("durationHours")]
      public int DurationHours { get; set; }

      /// <summary>
      /// Gets and sets the number of minutes that, together with the number of hours,
      /// must elapse after the start of the workflow before
      /// the workflow can be stopped.
      /// </summary>
      [XmlAttribute("durationMinutes")]
      public int DurationMinutes { get; set; }
    };
  } // class ArsScheduledWorkflowSettings

}
