using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using XmlObjects = ActiveRoles.XmlObjects;
using RequestSerializationHelpers = ActiveRoles.Requests.RequestSerializationHelpers;
using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// Contains information about a workflow instance.
    /// </summary>
    /// <remarks>
    /// Instances of this class are passed to workflows when a new
    /// instance of a workflow is created.
    /// 
    /// This class exposes the necessary operations to make it
    /// possible for the workflows to exchange data with
    /// ArsEventBroker.
    /// </remarks>
    public class ArWorkflowData
    {
        /// <summary>
        /// Initializes a new instance of the ArWorkflowData class.
        /// </summary>
        public ArWorkflowData()
        {
        }

        /// <summary>
        /// Initializes the instance to make it suitable for use within the workflows.
        /// </summary>
        /// <param name="activityMap">The map between activity qualified names and displayed (user) names.</param>
        /// <param name="workflowName">The name of the workflow.</param>
        /// <param name="rootActivity">The root activity name.</param>
        /// <remarks>
        /// The idea behind this class is for it to be a lightweight data container suitable
        /// for refining the workflow instance data for displaying it on the client side.
        /// 
        /// Activity map is now populated on the server side as well as the client side, however.
        /// </remarks>
        public void Initialize(Dictionary<string, string> activityMap, string workflowName, string rootActivity)
        {
            // Initialize can be called more than once; entries merge into the existing map and
            // later values win, so nothing already mapped is removed.
            WorkflowName = workflowName;
            RootActivity = rootActivity;
            // With a null map the name and root activity are still stored, but Initialized stays
            // false and GetActivityDisplayName returns qualified names unchanged.
            if (activityMap != null)
            {
                // The map compares keys ignoring case, so two keys that differ only in case
                // collapse into one entry, the last one read.
                foreach (var kvp in activityMap)
                    _activityMap[kvp.Key] = kvp.Value;
                // The display-name view of the saved properties is built from the map.
                _cachedSaveObjectPropertiesByDisplayName = null;

                // Create all activity data once the activity map is de-serialized.
                // This assures that none of the activity references will be null.
                foreach (var key in _activityMap.Keys)
                    _activities.CreateActivityData(key).ExecutionResult = ArActivityExecutionResult.NotExecuted;
                // Initialized is set only after every mapped activity has data marked NotExecuted,
                // so readers never find a mapped activity without data.
                Initialized = true;
            }
            // A new instance waits for BeginExecution, with or without an activity map.
            if (State == ArWorkflowState.None)
                State = ArWorkflowState.Creating;
        }
        
        #region Public properties

        /// <summary>Returns the name of the work flow this object represents.</summary>
        public string WorkflowName { get; private set; }

        /// <summary>Returns name of the root activity of the workflow.</summary>
        public string RootActivity { get; private set; }

        /// <summary>Returns whether the workflow is initialized.</summary>
        public bool Initialized { get; private set; }

        /// <summary>Returns a dictionary of variable names and their values that were saved by the workflow.</summary>
        /// <remarks>For an overview of scripting language variables, see the Help topic "Operation scripting language".</remarks>
        public Dictionary<string, string> SavedScriptVariables { get; set; }
        #endregion // Public properties


        /// <summary>Gets the type of this workflow instance.</summary>
        /// 
        /// <remarks>
        /// This workflow type is exposed by ArsWorkflowHost.WorkflowInstanceInfo
        /// </remarks>
        public ArsWorkflowType WorkflowType { get; set; }

        /// <summary>Assigns a value indicating whether the workflow is in a failed state.</summary>
        public bool SetFailedState(bool state)
        {
            // Returns the previous state: setting the same value returns it unchanged, and
            // toggling returns its negation, which is again the old value.
            if (state == _failedState)
                return _failedState;
            _failedState = state;
            return !_failedState;
        }


        #region Externally used members

        /// <summary>Contains information about workflow activities executed within a workflow instance.</summary>
        public ArActivityDataCollection Activities
        {
            get
            {
                return _activities;
            }
        }


        /// <summary>Returns a collection of parameter definitions supported by this workflow.</summary>
        /// <summary>Contains parameter name parameter type definitions.</summary>
        public List<WorkflowParameterDefinition> Parameters
        {
            get
            {
                return _parameters;
            }
        }

        /// <summary>Gets the state of this workflow instance.</summary>
        public ArWorkflowState State { get; private set; }


        /// <summary>
        /// For every known activity gets all values (if known) stored
        /// in the ‘SaveProperties’ hash table.
        /// </summary>
        /// 
        /// <remarks>
        /// The returned dictionary is a cached value.
        /// 
        /// The attribute collections are just shallow-copied
        /// into the new dictionary after we verify whether they exist.
        /// </remarks>
        /// 
        /// <param name="displayNameKey">
        /// A value indicating whether to return the dictionary with
        /// activity displayed names contained as dictionary keys
        /// (otherwise, qualified names are used for keys).</param>
        public Dictionary<string, ArsAttributeCollection> GetAllSavedObjectProperties(bool displayNameKey)
        {
            if (displayNameKey)
            {
                // Both caches are built on first request and reused until SetSavedObjectProperties
                // clears them, so a caller who edits a returned dictionary alters what later
                // callers see.
                if (_cachedSaveObjectPropertiesByDisplayName == null)
                {
                    var validSaveObjects = new Dictionary<string, ArsAttributeCollection>(
                      _savedObjectProperties.Count, StringComparer.OrdinalIgnoreCase);
                    foreach (var key in _savedObjectProperties.Keys)
                    {
                        // using stored property names, get associated display names
                        string displayName;
                        // Saved properties whose activity is not in the map are left out of the
                        // display-name view, so this view can hold fewer entries than the
                        // qualified-name view.
                        if (!_activityMap.TryGetValue(key, out displayName))
                            continue;

                        // create a shallow-copy of the collection for each key
                        var shallowCopy = new SimpleArsAttributeCollection();
                        _savedObjectProperties[key].CopyTo(shallowCopy);

                        // map the display name to the attribute collection
                        // in case a key already exists, overwrite it.
                        if (validSaveObjects.ContainsKey(displayName))
                            validSaveObjects[displayName] = shallowCopy;
                        else
                            validSaveObjects.Add(displayName, shallowCopy);
                    }

                    // store a value for future calls
                    _cachedSaveObjectPropertiesByDisplayName = validSaveObjects;
                }

                return _cachedSaveObjectPropertiesByDisplayName;
            }
            else // !displayName
            {
                // Keys come from a case-insensitive dictionary, so Add cannot meet a duplicate
                // here.
                if (_cachedSaveObjectProperties == null)
                {
                    var validSaveObjects = new Dictionary<string, ArsAttributeCollection>(
                      _savedObjectProperties.Count, StringComparer.OrdinalIgnoreCase);
                    foreach (var key in _savedObjectProperties.Keys)
                    {
                        // create a shallow-copy of the collection for each key
                        var shallowCopy = new SimpleArsAttributeCollection();
                        _savedObjectProperties[key].CopyTo(shallowCopy);

                        // map the qualified name to the attribute collection (key can't exist)
                        validSaveObjects.Add(key, shallowCopy);
                    }

                    _cachedSaveObjectProperties = validSaveObjects;
                }

                return _cachedSaveObjectProperties;
            }
        }

        /// <summary>
        /// Sets the attribute collection associated with the specified activity.
        /// </summary>
        /// 
        /// if the attribute collection already exists, it is overriden
        /// with the new values.
        public void SetSavedObjectProperties(string activityName, ArsAttributeCollection attributes)
        {
            if (activityName == null)
                throw new ArgumentNullException("activityName");

            // Replaces by reference without copying, so later changes to the caller's collection
            // show through until a getter copies it into a cache.
            if (_savedObjectProperties.ContainsKey(activityName))
                _savedObjectProperties[activityName] = attributes;
            else
                _savedObjectProperties.Add(activityName, attributes);

            // Since a new attribute collection has been added,
            // invalidate the cached values for preventing stale data.
            _cachedSaveObjectProperties = null;
            // Both caches are cleared together, because either could still hold the collection
            // that was just replaced.
            _cachedSaveObjectPropertiesByDisplayName = null;
        }

        /// <summary>
        /// Gets the displayed (user) name for the specified activity.
        /// </summary>
        public string GetActivityDisplayName(string qualifiedName)
        {
            // Non-initialized state occurs when this object is
            // used on the server-side of an AWF.
            if (qualifiedName == null || !Initialized)
                return qualifiedName;

            string displayName;
            // An unmapped name falls back to the qualified name itself, so the result is null only
            // when the input is null.
            if (_activityMap.TryGetValue(qualifiedName, out displayName))
                return displayName;
            return qualifiedName;
        }

        /// <summary>
        /// Gets the displayed (user) name for the activity, which has faulted, or null if no activity has faulted.
        /// </summary>
        public string FaultedActivityDisplayName
        {
            get
            {
                // FaultedActivity is set only through SetFaultedActivityInfo, Clone or a direct
                // reset, so a null here means no fault was recorded.
                if (FaultedActivity == null)
                    return null;
                return GetActivityDisplayName(FaultedActivity.ActivityName);
            }
        }

        /// <summary>
        /// The faulted activity (if any).
        /// </summary>
        public FaultedActivityInfo FaultedActivity { get; private set; }

        /// <summary>
        /// Sets information about the faulted activity, if the activity did
        /// not fail already.
        /// </summary>
        public void SetFaultedActivityInfo(string activityName, string activityType, Exception error)
        {
            // The first fault wins; later faults are ignored until ClearFaultedActivity resets
            // this.
            if (FaultedActivity != null)
                return; // An activity has faulted already
            // An empty or null name records nothing, so FaultedActivity stays null and the next
            // call with a name can still set it.
            if (String.IsNullOrEmpty(activityName))
                return; // Activity name not specified
            FaultedActivity = new FaultedActivityInfo(activityName, activityType, error);
        }

        /// <summary>
        /// Clears information about the faulted activity.
        /// </summary>
        public void ClearFaultedActivity()
        {
            FaultedActivity = null;
        }

        /// <summary>
        /// Copies the current activity-to-name map into the specified target.
        /// </summary>
        public void CopyActivityMap(Dictionary<string, string> target)
        {
            if (target == null)
                throw new ArgumentNullException("target");

            // Merges into target: existing keys are overwritten and other entries in target are
            // kept.
            foreach (var kvp in _activityMap)
                target[kvp.Key] = kvp.Value;
        }
        #endregion // Externally used members


        /// <summary>
        /// Copies this instance.
        /// </summary>
        public ArWorkflowData Clone()
        {
            // State, InData, OutData, SavedScriptVariables and ExternalError are not copied, so
            // the clone keeps their default values; FaultedActivity is shared by reference, which
            // is harmless because FaultedActivityInfo cannot be changed after it is built.
            var result = new ArWorkflowData()
            {
                Initialized = this.Initialized,
                WorkflowName = this.WorkflowName,
                RootActivity = this.RootActivity,

                WorkflowType = this.WorkflowType,
                FaultedActivity = this.FaultedActivity
            };

            foreach (WorkflowParameterDefinition paramDef in _parameters)
                result._parameters.Add(paramDef.Clone());

            foreach (var kvp in _activityMap)
                result._activityMap[kvp.Key] = kvp.Value;

            result._activities = _activities.Clone();

            // Each attribute collection is copied into a new SimpleArsAttributeCollection, so
            // edits to the clone's saved properties do not reach this instance.
            foreach (var activity in _savedObjectProperties.Keys)
            {
                var attributesCopy = new SimpleArsAttributeCollection();
                _savedObjectProperties[activity].CopyTo(attributesCopy);
                result._savedObjectProperties.Add(activity, attributesCopy);
            }

            return result;
        }

        /// <summary>
        /// Converts the element into its corresponding XmlSerializable object.
        /// </summary>
        /// <remarks>
        /// This method is used by the ArPSCmdlet PowerShell cmdlets, in order to
        /// reduce the amount of string manipulation required. Proper serialization
        /// support is required because the objects are not guaranteed to be
        /// transferred using XML but can be internally transferred using Windows
        /// IPC, in which case the properties need tighter control using serializable
        /// objects instead of strings manipulated by the cmdlets.
        /// </remarks>
        public XmlObjects.XmlArWorkflowData ToXmlObject()
        {
            var result = new XmlObjects.XmlArWorkflowData
            {
                State = this.State,
                WorkflowName = this.WorkflowName,
                RootActivity = this.RootActivity,
                Initialized = Initialized,
                WorkflowType = WorkflowType
            };

            // convert all members into Xml objects

            result.Parameters.AddRange(_parameters.Where(e => e != null).Select(e => e.ToXmlObject()));
            // Null parameters are skipped when writing, and FromXmlObject skips them again on
            // read, so nulls never round-trip.
            result.Activities.AddRange(_activities.ToXmlObject());
            result.ActivityMap.AddRange(_activityMap.Select(e => new XmlObjects.XmlArActivityMapEntry
            {
                ActivityQualifiedName = e.Key,
                ActivityDisplayName = e.Value
            }));

            // serialize attribute collections by converting them into arrays of Xml objects
            result.SavedObjectProperties.AddRange(_savedObjectProperties.Select(item => new XmlObjects.XmlSavedObjectProperties
                {
                    ActivityName = item.Key,
                    Properties = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(item.Value),
                }));

            // An empty dictionary is written the same way as a null one, so after FromXmlObject
            // both come back as null.
            if (SavedScriptVariables != null && SavedScriptVariables.Count > 0)
            {
                result.SavedScriptVariables = SavedScriptVariables.Select(v =>
                  new XmlObjects.XmlSavedScriptVariable
                  {
                      Name = v.Key,
                      Value = v.Value
                  }).ToArray();
            }

            return result;
        }

        /// <summary>
        /// Converts the specified XmlSerializable object into its equivalent class-based object.
        /// </summary>
        public static ArWorkflowData FromXmlObject(XmlObjects.XmlArWorkflowData xmlObj)
        {
            if (xmlObj == null)
                throw new ArgumentNullException("xmlObj");

            var result = new ArWorkflowData
            {
                State = xmlObj.State,
                WorkflowName = xmlObj.WorkflowName,
                RootActivity = xmlObj.RootActivity,
                Initialized = xmlObj.Initialized,
                WorkflowType = xmlObj.WorkflowType
            };

            result.Parameters.AddRange(
                xmlObj.Parameters.Where(e => e != null)
                    .Select(WorkflowParameterDefinition.FromXmlObject));
            // This replaces the collection the constructor created instead of merging into it.
            result._activities = ArActivityDataCollection.FromXmlObject(xmlObj.Activities);
            
            foreach (var item in xmlObj.ActivityMap)
                result._activityMap[item.ActivityQualifiedName] = item.ActivityDisplayName;

            // Add throws if two entries share an activity name, comparing case-insensitively, so
            // malformed XML with duplicates fails here.
            foreach (var properties in xmlObj.SavedObjectProperties)
            {
                var attributeCollection = new SimpleArsAttributeCollection();
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(
                  properties.Properties, attributeCollection);
                result._savedObjectProperties.Add(properties.ActivityName, attributeCollection);
            }
            
            // reconstruct saved script variables if specified
            if (xmlObj.SavedScriptVariables != null)
            {
                // Later variables with the same name overwrite earlier ones; unlike the maps,
                // names here are compared case-sensitively.
                result.SavedScriptVariables = new Dictionary<string, string>();
                foreach (var savedVar in xmlObj.SavedScriptVariables)
                    result.SavedScriptVariables[savedVar.Name] = savedVar.Value;
            }

            return result;
        }


        #region WlasWorkflow (the improvised on-disk WF3.0 equivalent) methods

        /// <summary>
        /// Returns the data passed to the workflow by the client.
        /// </summary>
        /// <remarks>
        /// This value is always ArWorkflowInData.None on the server side of an AWF.
        /// </remarks>
        public ArWorkflowInData InData { get; private set; }

        /// <summary>
        /// Returns the data passed to the event broker by the workflow.
        /// </summary>
        public ArWorkflowOutData OutData { get; private set; }

        /// <summary>
        /// Used by ArsWorkflowHost class to mimic IPC Event behavior between a host and a child object.
        /// </summary>
        /// <param name="data"></param>
        public void SetInData(ArWorkflowInData data)
        {
            // Input is accepted only while the workflow waits for an approval or for a directory
            // operation; in any other state this throws.
            if (this.State != ArWorkflowState.WaitApproval && this.State != ArWorkflowState.AdOpReady)
                throw new InvalidOperationException();

            InData = data;
        }
        #endregion // WlasWorkflow (the improvised on-disk WF3.0 equivalent) methods


        public void SendError()
        {
            // OutData is cleared first so a later SendInSignal with data is not rejected by its
            // pending-output check.
            OutData = ArWorkflowOutData.None;
            State = ArWorkflowState.Failed;
        }

        public void SendInSignal(ArWorkflowInSignals signal, ArWorkflowOutData data)
        {
            // Refuses to replace output that has not been taken yet, unless the new data is None.
            if (OutData != ArWorkflowOutData.None && data != ArWorkflowOutData.None)
            {
                throw new InvalidOperationException();
            }

            switch (signal)
            {
                case ArWorkflowInSignals.BeginExecution:
                    // The transitions are Creating to Executing, Executing to and from
                    // WaitApproval and AdOpReady, and Executing to Completed; Error is accepted
                    // from any state.
                    if (this.State != ArWorkflowState.Creating)
                    {
                        throw new InvalidOperationException();
                    }
                    this.State = ArWorkflowState.Executing;
                    break;

                case ArWorkflowInSignals.Executing:
                    if (this.State != ArWorkflowState.Executing)
                    {
                        throw new InvalidOperationException();
                    }
                    break;

                // Repeating RequiredApproval while already in WaitApproval is allowed, so the same
                // approval can be signalled more than once.
                case ArWorkflowInSignals.RequiredApproval:
                    if (this.State != ArWorkflowState.Executing &&
                      this.State != ArWorkflowState.WaitApproval)
                        throw new InvalidOperationException();
                    this.State = ArWorkflowState.WaitApproval;
                    break;

                case ArWorkflowInSignals.ApprovalPassed:
                    if (this.State != ArWorkflowState.WaitApproval)
                    {
                        throw new InvalidOperationException();
                    }
                    this.State = ArWorkflowState.Executing;
                    break;

                // Repeating AdOperationReady while already in AdOpReady is allowed, in the same
                // way as RequiredApproval.
                case ArWorkflowInSignals.AdOperationReady:
                    if (this.State != ArWorkflowState.Executing &&
                      this.State != ArWorkflowState.AdOpReady)
                        throw new InvalidOperationException();
                    this.State = ArWorkflowState.AdOpReady;
                    break;
     
                case ArWorkflowInSignals.AdOperationPassed:
                    if (this.State != ArWorkflowState.AdOpReady)
                        throw new InvalidOperationException();
                    this.State = ArWorkflowState.Executing;
                    break;

                case ArWorkflowInSignals.Complete:
                    if (this.State != ArWorkflowState.Executing)
                    {
                        throw new InvalidOperationException();
                    }
                    this.State = ArWorkflowState.Completed;
                    break;

                case ArWorkflowInSignals.Error:
                    this.State = ArWorkflowState.Failed;
                    break;

                default:
                    throw new InvalidOperationException();
            }

            // Every accepted signal consumes the pending input, so SetInData must be called again
            // before the next wait.
            this.OutData = data;
            this.InData = ArWorkflowInData.None;
        }


        public Exception ExternalError { get; set; }

        private bool _failedState;
        /// <summary>
        /// Both this map and the saved-property map compare keys ignoring case, which keeps lookups
        /// by qualified name consistent between them.
        /// </summary>
        private readonly Dictionary<string, string> _activityMap =
          new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private ArActivityDataCollection _activities = new ArActivityDataCollection();

        private readonly List<WorkflowParameterDefinition> _parameters =
          new List<WorkflowParameterDefinition>();

        private readonly Dictionary<string, ArsAttributeCollection> _savedObjectProperties =
          new Dictionary<string, ArsAttributeCollection>(StringComparer.OrdinalIgnoreCase);

        // cached list of all known save object properties in both dictionary flavours
        private Dictionary<string, ArsAttributeCollection> _cachedSaveObjectProperties;
        private Dictionary<string, ArsAttributeCollection> _cachedSaveObjectPropertiesByDisplayName;
    }

    /// <summary>
    /// Contains information about failed workflow activity.
    /// </summary>
    public sealed class FaultedActivityInfo
    {
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public FaultedActivityInfo(string activityName, string activityType, Exception error)
        {
            ActivityName = activityName;
            ActivityType = activityType;
            Error = error;
        }

        /// <summary>
        /// Gets the name of the activity.
        /// </summary>
        public string ActivityName { get; private set; }

        /// <summary>
        /// Gets the type of the activity.
        /// </summary>
        public string ActivityType { get; private set; }

        /// <summary>
        /// Gets the error exception that caused the activity to fault.
        /// </summary>
        public Exception Error { get; private set; }
    }
}
