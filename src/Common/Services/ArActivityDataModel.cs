/*
 * Keeps per-activity state: each ArActivityData holds a name, an id and a case-insensitive bag of
 * UnifiedProperty values, with typed accessors for fixed keys. ArActivityDataCollection groups
 * instances by activity name into UniqueArActivityDataCollection buckets keyed by "name_id", so
 * one activity can have several instances, and lookups by name return the one added last. Clone
 * methods at each level copy down to the properties. The ToXmlObject/FromXmlObject pairs flatten
 * the groups into one list and rebuild the grouping from each item's Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ActiveRoles.Common.Services
{
    public class ArActivityData
    {
        /// <summary>
        /// Joins the parts with an underscore, e.g. "Approval" and "7" give "Approval_7". An empty
        /// id is accepted and only a null id is rejected; since buckets group by name, ids need to
        /// be unique only within one name.
        /// </summary>
        public static string GetUniqueId(string activityName, string id)
        {
            if (string.IsNullOrEmpty(activityName))
                throw new ArgumentException("activityName");

            if (id == null)
                throw new ArgumentNullException("id");

            return string.Format("{0}_{1}", activityName, id);
        }

        public ArActivityData(string name, string id)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("name");
            if (id == null)
                throw new ArgumentNullException("id");

            Name = name;
            Id = id;
        }

        public string Name { get; private set; }
        public string Id { get; private set; }

        public string UniqueId
        {
            get { return GetUniqueId(Name, Id); }
        }

        public ArActivityExecutionResult ExecutionResult { get; set; }
        public ArActivityCompletionCause CompletionCause { get; set; }

        /// <summary>
        /// Keys compare case-insensitively, so "Modified" and "MODIFIED" address the same entry
        /// used by the typed accessors below.
        /// </summary>
        private readonly Dictionary<string, UnifiedProperty> _properties =
            new Dictionary<string, UnifiedProperty>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// A read through this indexer adds a String-typed property when the key is absent, so the
        /// key then shows up in clones and serialized output; the typed getters use TryGetValue so
        /// reading them adds nothing.
        /// </summary>
        public UnifiedProperty this[string name]
        {
            get
            {
                UnifiedProperty prop;
                if (!_properties.TryGetValue(name, out prop))
                    _properties[name] = prop = new UnifiedProperty(name, UnifiedPropertyType.String);
                return prop;
            }
        }

        /// <summary>
        /// A missing key leaves prop null, and the helper turns that null into the returned value;
        /// the setter goes through the indexer, so the first write creates a String property.
        /// </summary>
        public string TargetObjectDn
        {
            get
            {
                UnifiedProperty prop;
                _properties.TryGetValue("TargetObjectDn", out prop);
                return UnifiedPropertyHelper.GetStringValue(prop);
            }
            set { this["TargetObjectDn"].Value = value; }
        }

        public string OperationStatus
        {
            get
            {
                UnifiedProperty prop;
                _properties.TryGetValue("OperationStatus", out prop);
                return UnifiedPropertyHelper.GetStringValue(prop);
            }
            set { this["OperationStatus"].Value = value; }
        }

        /// <summary>
        /// The setter creates "Modified" as a DateTime property, but if the key already exists, for
        /// example created as String through the indexer, that property is reused with its type
        /// unchanged.
        /// </summary>
        public DateTime ModificationTime
        {
            get
            {
                UnifiedProperty prop;
                _properties.TryGetValue("Modified", out prop);
                return UnifiedPropertyHelper.GetDateTimeValue(prop);
            }
            set
            {
                UnifiedProperty prop;
                if (!_properties.TryGetValue("Modified", out prop))
                    _properties["Modified"] = prop = new UnifiedProperty("Modified", UnifiedPropertyType.DateTime);
                prop.Value = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                UnifiedProperty prop;
                _properties.TryGetValue("ErrorMessage", out prop);
                return UnifiedPropertyHelper.GetStringValue(prop);
            }
            set { this["ErrorMessage"].Value = value; }
        }

        public bool IsActivityWithTarget
        {
            get
            {
                UnifiedProperty prop;
                _properties.TryGetValue("IsActivityWithTarget", out prop);
                return UnifiedPropertyHelper.GetBooleanValue(prop);
            }
            set
            {
                UnifiedProperty prop;
                if (!_properties.TryGetValue("IsActivityWithTarget", out prop))
                    _properties["IsActivityWithTarget"] = prop = new UnifiedProperty("IsActivityWithTarget", UnifiedPropertyType.Boolean);
                prop.Value = value;
            }
        }

        public bool SkipErrorReporting { get; set; }

        #region GetSafeCopy support

        /// <summary>
        /// Builds the copy through the constructor and clones each property with
        /// UnifiedPropertyHelper.Clone, so changing the copy's bag does not touch the original; the
        /// copied members are name, id, both enums and the bag.
        /// </summary>
        public ArActivityData Clone()
        {
            var clone = new ArActivityData(Name, Id);
            clone.ExecutionResult = ExecutionResult;
            clone.CompletionCause = CompletionCause;
            foreach (var prop in _properties.Values)
            {
                clone._properties[prop.Name] = UnifiedPropertyHelper.Clone(prop);
            }
            return clone;
        }

        #endregion

        #region Serialization

        public XmlObjects.XmlArActivityData ToXmlObject()
        {
            return new XmlObjects.XmlArActivityData
            {
                Name = Name,
                Id = Id,
                ExecutionResult = (int)ExecutionResult,
                CompletionCause = (int)CompletionCause,
                Properties = _properties.Values.Select(
                    Requests.RequestSerializationHelpers.ConvertUnifiedPropertyToXmlObject).ToArray()
            };
        }

        /// <summary>
        /// Returns null instead of throwing when Name is empty or Id is null, so the collection
        /// loader can skip such entries. Integers that are not defined enum members are ignored and
        /// the field keeps its default, e.g. an ExecutionResult of 999 is not cast. A later
        /// property whose name differs only in case replaces an earlier one.
        /// </summary>
        public static ArActivityData FromXmlObject(XmlObjects.XmlArActivityData xmlObj)
        {
            if (xmlObj == null)
                throw new ArgumentNullException("xmlObj");
            if (string.IsNullOrEmpty(xmlObj.Name))
                return null;
            if (xmlObj.Id == null)
                return null;

            var result = new ArActivityData(xmlObj.Name, xmlObj.Id);
            if (Enum.IsDefined(typeof(ArActivityExecutionResult), xmlObj.ExecutionResult))
                result.ExecutionResult = (ArActivityExecutionResult)xmlObj.ExecutionResult;
            if (Enum.IsDefined(typeof(ArActivityCompletionCause), xmlObj.CompletionCause))
                result.CompletionCause = (ArActivityCompletionCause)xmlObj.CompletionCause;

            if (xmlObj.Properties != null)
            {
                foreach (XmlObjects.XmlUnifiedProperty xmlProp in xmlObj.Properties)
                {
                    var prop = Requests.RequestSerializationHelpers.ConvertXmlObjectToUnifiedProperty(xmlProp);
                    result._properties[prop.Name] = prop;
                }
            }
            return result;
        }

        #endregion
    }

    /// <summary>
    /// Keyed by UniqueId, so Add throws for a second item with the same name and id; list order
    /// still records insertion order, which the parent collection uses to find the latest instance.
    /// </summary>
    public class UniqueArActivityDataCollection : System.Collections.ObjectModel.KeyedCollection<string, ArActivityData>
    {
        protected override string GetKeyForItem(ArActivityData item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            return item.UniqueId;
        }

        #region GetSafeCopy support

        public UniqueArActivityDataCollection Clone()
        {
            var clone = new UniqueArActivityDataCollection();
            foreach (var item in this)
            {
                clone.Add(item.Clone());
            }
            return clone;
        }

        #endregion
    }

    /// <summary>
    /// Maps activity name to its bucket; the dictionary uses its default comparer, so names are
    /// case-sensitive here, unlike property keys.
    /// </summary>
    public class ArActivityDataCollection
    {
        private readonly Dictionary<string, UniqueArActivityDataCollection> _activitiesByName =
            new Dictionary<string, UniqueArActivityDataCollection>();

        /// <summary>
        /// Each call adds a new instance under a fresh Guid id, so repeated calls for one name
        /// accumulate instances instead of replacing one.
        /// </summary>
        public ArActivityData CreateActivityData(string activityName)
        {
            return CreateActivityData(activityName, Guid.NewGuid().ToString());
        }

        /// <summary>
        /// The constructor validates name and id before the dictionary is touched, so an invalid
        /// name leaves the collection unchanged.
        /// </summary>
        private ArActivityData CreateActivityData(string activityName, string id)
        {
            var data = new ArActivityData(activityName, id);
            UniqueArActivityDataCollection activities;
            if (!_activitiesByName.TryGetValue(activityName, out activities))
                _activitiesByName[activityName] = activities = new UniqueArActivityDataCollection();
            activities.Add(data);
            return data;
        }

        // If no Activity instance of that name exists yet, will create a new Activity instance.
        // If Activity instances of that name exist, will return the most recently added instance.
        private ArActivityData this[string activityName]
        {
            get
            {
                UniqueArActivityDataCollection activities;
                if (!_activitiesByName.TryGetValue(activityName, out activities))
                    _activitiesByName[activityName] = activities = new UniqueArActivityDataCollection();
                if (activities.Count == 0)
                    return CreateActivityData(activityName);
                return activities[activities.Count - 1];
            }
        }

        /// <summary>
        /// Counterpart of SafeGet that never creates anything: an unknown name or an empty bucket
        /// gives null.
        /// </summary>
        public ArActivityData Get(string activityName)
        {
            UniqueArActivityDataCollection activities;
            if (!_activitiesByName.TryGetValue(activityName, out activities))
                return null;
            if (activities.Count == 0)
                return null;
            return activities[activities.Count - 1];
        }

        public ArActivityData SafeGet(string activityName)
        {
            return this[activityName];
        }

        /// <summary>
        /// Counts distinct activity names, not instances: one name with three instances counts
        /// once.
        /// </summary>
        public int Count
        {
            get { return _activitiesByName.Count; }
        }

        public IEnumerable<string> GetActivityNames()
        {
            return _activitiesByName.Keys.ToList();
        }

        #region GetSafeCopy support

        public ArActivityDataCollection Clone()
        {
            var clone = new ArActivityDataCollection();
            foreach (var item in _activitiesByName)
            {
                if (item.Value != null)
                    clone._activitiesByName[item.Key] = item.Value.Clone();
                else
                    clone._activitiesByName[item.Key] = item.Value;
            }
            return clone;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Only the items are written, in dictionary order; the grouping is rebuilt from each
        /// item's Name on load.
        /// </summary>
        public List<XmlObjects.XmlArActivityData> ToXmlObject()
        {
            return _activitiesByName.SelectMany(e => e.Value).Select((ArActivityData activity) => activity.ToXmlObject()).ToList();
        }

        /// <summary>
        /// Entries rejected by ArActivityData.FromXmlObject are skipped. Items are regrouped by
        /// Name in list order, so the last entry for a name becomes the instance Get returns; two
        /// entries with the same name and id make the bucket's Add throw.
        /// </summary>
        public static ArActivityDataCollection FromXmlObject(List<XmlObjects.XmlArActivityData> xmlObjects)
        {
            if (xmlObjects == null)
                throw new ArgumentNullException("xmlObjects");

            var result = new ArActivityDataCollection();
            foreach (XmlObjects.XmlArActivityData xmlObj in xmlObjects)
            {
                var activityData = ArActivityData.FromXmlObject(xmlObj);
                if (activityData == null)
                    continue;
                UniqueArActivityDataCollection activities;
                if (!result._activitiesByName.TryGetValue(activityData.Name, out activities))
                    result._activitiesByName[activityData.Name] = activities = new UniqueArActivityDataCollection();
                activities.Add(activityData);
            }
            return result;
        }

        #endregion
    }
}
