/*
 * Builds the sections of an execution report and converts them to and from XML objects. Each
 * section type derives from ExecutionReportBaseItem and follows one pattern: InternalToXmlObject
 * asks the base for an XML object, which must already be the matching XML subtype, and then fills
 * in its own fields, while InternalFromXmlObject casts its input, lets the base read the shared
 * fields and then reads its own. Tables, object lists and lists hold leaf entries that have their
 * own public ToXmlObject/FromXmlObject pairs. Operation sections carry a ReportOperationFragment
 * snapshot that GetOperationForReport builds from an Operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public sealed class ExecutionReportOperationItem :
        ExecutionReportBaseItem, IEDSReportOperationItem
    {
        internal ExecutionReportOperationItem(string id) : base(id)
        {}

        internal ExecutionReportOperationItem()
        {
        }

        public override ExecutionReportItemType Type
        {
            get { return ExecutionReportItemType.Operation; }
        }

        /// <summary>
        /// Taken from the attached fragment; null when no fragment is attached.
        /// </summary>
        public string OperationID
        {
            get
            {
                if (Operation == null)
                    return null;
                return Operation.ID;
            }
            set {}
        }
        public ReportOperationFragment Operation { get; set; }

        /// <summary>
        /// Takes a snapshot of the operation: scalar fields are copied, ModificationTime becomes
        /// LastModified, TargetLinks goes into a new array so later changes to the operation's
        /// array do not reach the report, and the request is cloned. A null operation gives null.
        /// </summary>
        public static ReportOperationFragment GetOperationForReport(Operation op)
        {
            if (op == null)
                return null;

            var result = new ReportOperationFragment();
            result.ID = op.ID;
            result.Guid = op.Guid;
            result.ParentID = op.ParentID;
            result.ParentType = op.ParentType;
            result.Status = op.Status;
            result.LastModified = op.ModificationTime;
            result.Saved = op.Saved;
            result.Initiator = op.Initiator;
            result.Type = op.Type;
            result.Target = op.Target;
            if (op.TargetLinks != null)
            {
                result.TargetLinks = new LinkInformation[op.TargetLinks.Length];
                op.TargetLinks.CopyTo(result.TargetLinks, 0);
            }
            result.RequestFragment = op.Request == null ? null : op.Request.Clone();
            // Previous attributes are copied into the fragment's own PreviousAttributes instead of
            // sharing the operation's reference.
            op.PreviousAttributes.CopyTo(result.PreviousAttributes);
            return result;
        }

        /// <summary>
        /// Throws unless the base produced an XmlExecutionReportOperationItem; without an Operation
        /// the XML operation stays unset.
        /// </summary>
        internal override XmlExecutionReportBaseItem InternalToXmlObject()
        {
            var xmlObject = base.InternalToXmlObject() as XmlExecutionReportOperationItem;
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");
            if (Operation != null)
                xmlObject.Operation = Operation.ToXmlObject();
            return xmlObject;
        }

        /// <summary>
        /// Base fields are read first; a null XML operation leaves Operation unchanged.
        /// </summary>
        internal override void InternalFromXmlObject(XmlExecutionReportBaseItem o)
        {
            var xmlObject = o as XmlExecutionReportOperationItem;
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");
            base.InternalFromXmlObject(xmlObject);
            if (xmlObject.Operation != null)
                Operation = ReportOperationFragment.FromXmlObject(xmlObject.Operation);
        }
    }

    public sealed class ExecutionReportAttributeTableItem :
        ExecutionReportBaseItem, IEDSReportAttributeTableItem
    {
        /// <summary>
        /// Exposed directly through Attributes, so callers can add rows without the name check that
        /// AddAttributeItem applies.
        /// </summary>
        private readonly List<ExecutionReportAttributeItem> _attributes =
            new List<ExecutionReportAttributeItem>();

        internal ExecutionReportAttributeTableItem(string id) : base(id)
        {}

        internal ExecutionReportAttributeTableItem()
        {
        }

        public override ExecutionReportItemType Type
        {
            get { return ExecutionReportItemType.AttributeTable; }
        }

        public List<ExecutionReportAttributeItem> Attributes
        {
            get { return _attributes; }
        }

        public string Column1Name { get; set; }
        public string Column2Name { get; set; }
        public string Column3Name { get; set; }
        public bool TwoColumns { get; set; }
        /// <summary>
        /// Returns the existing row when one with the same LDAP name, compared case-insensitively,
        /// is present, and leaves its type as it was: adding "mail" and then "Mail" yields one row
        /// whose Type comes from the first call.
        /// </summary>
        public IEDSReportAttributeItem AddAttributeItem(string ldapName, ArsAttributeType type)
        {
            if (ldapName == null)
                throw new ArgumentNullException("ldapName");

            var result = GetAttributeItem(ldapName) as ExecutionReportAttributeItem;
            if (result != null)
                return result;

            result = new ExecutionReportAttributeItem
            {
                LdapName = ldapName,
                Type = type
            };
            _attributes.Add(result);
            return result;
        }

        /// <summary>
        /// Linear search that returns the first case-insensitive match or null; a null name matches
        /// a row whose LdapName is null.
        /// </summary>
        public IEDSReportAttributeItem GetAttributeItem(string ldapName)
        {
            return _attributes.Where(e =>
                string.Equals(ldapName, e.LdapName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        public void ClearAttributes()
        {
            _attributes.Clear();
        }

        /// <summary>
        /// Column headers and TwoColumns are written alongside the rows, which keep their list
        /// order; an empty table produces an empty array, not null.
        /// </summary>
        internal override XmlExecutionReportBaseItem InternalToXmlObject()
        {
            var xmlObject = base.InternalToXmlObject() as XmlExecutionReportAttributeTableItem;
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            xmlObject.Column1Name = Column1Name;
            xmlObject.Column2Name = Column2Name;
            xmlObject.Column3Name = Column3Name;
            xmlObject.TwoColumns = TwoColumns;

            xmlObject.Attributes = new XmlExecutionReportAttributeItem[Attributes.Count];
            for (int i = 0; i < Attributes.Count; i++)
            {
                xmlObject.Attributes[i] = Attributes[i].ToXmlObject();
            }
            return xmlObject;
        }

        /// <summary>
        /// Rows from XML are appended to whatever Attributes already holds and are not checked for
        /// duplicate names; a null array adds nothing.
        /// </summary>
        internal override void InternalFromXmlObject(XmlExecutionReportBaseItem o)
        {
            var xmlObject = o as XmlExecutionReportAttributeTableItem;
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            base.InternalFromXmlObject(xmlObject);

            Column1Name = xmlObject.Column1Name;
            Column2Name = xmlObject.Column2Name;
            Column3Name = xmlObject.Column3Name;
            TwoColumns = xmlObject.TwoColumns;
            if (xmlObject.Attributes != null)
            {
                foreach (XmlExecutionReportAttributeItem i in xmlObject.Attributes)
                {
                    Attributes.Add(
                        ExecutionReportAttributeItem.FromXmlObject(i));
                }
            }
        }
    }

    public sealed class ExecutionReportObjectListItem :
        ExecutionReportBaseItem, IEDSReportObjectListItem
    {
        private readonly List<ExecutionReportObjectItem> _objects =
            new List<ExecutionReportObjectItem>();

        internal ExecutionReportObjectListItem(string id) : base(id)
        {}

        internal ExecutionReportObjectListItem()
        {
        }

        public override ExecutionReportItemType Type
        {
            get { return ExecutionReportItemType.ObjectList; }
        }

        public List<ExecutionReportObjectItem> Objects
        {
            get { return _objects; }
        }
        /// <summary>
        /// Appends a new entry on every call, even for a target already listed, and sets only
        /// LinkTo; DisplayName, Description and Type are left for the caller to set on the returned
        /// item.
        /// </summary>
        public IEDSReportObjectItem AddObjectItem(string target)
        {
            var objItem = new ExecutionReportObjectItem();
            objItem.LinkTo = target;
            _objects.Add(objItem);
            return objItem;
        }

        /// <summary>
        /// Objects are written in list order; an empty list gives an empty array.
        /// </summary>
        internal override XmlExecutionReportBaseItem InternalToXmlObject()
        {
            var xmlObject = base.InternalToXmlObject() as XmlExecutionReportObjectListItem;
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            xmlObject.Objects = new XmlExecutionReportObjectItem[Objects.Count];
            for (int i = 0; i < Objects.Count; i++)
            {
                xmlObject.Objects[i] = Objects[i].ToXmlObject();
            }
            return xmlObject;
        }

        /// <summary>
        /// Loaded objects are appended to the existing Objects after the base fields are read.
        /// </summary>
        internal override void InternalFromXmlObject(XmlExecutionReportBaseItem o)
        {
            var xmlObject = o as XmlExecutionReportObjectListItem;
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            base.InternalFromXmlObject(xmlObject);

            if (xmlObject.Objects != null)
            {
                foreach (XmlExecutionReportObjectItem i in xmlObject.Objects)
                {
                    Objects.Add(
                        ExecutionReportObjectItem.FromXmlObject(i));
                }
            }
        }
    }

    /// <summary>
    /// Unlike the other sections it implements no report interface; its entries are
    /// name/description pairs kept in insertion order.
    /// </summary>
    public sealed class ExecutionReportList : ExecutionReportBaseItem
    {
        private readonly List<ExecutionReportListItem> _listItems =
            new List<ExecutionReportListItem>();

        internal ExecutionReportList(string id) : base(id)
        {}

        internal ExecutionReportList()
        {
        }

        public override ExecutionReportItemType Type
        {
            get { return ExecutionReportItemType.List; }
        }

        public List<ExecutionReportListItem> ListItems
        {
            get { return _listItems; }
        }

        /// <summary>
        /// A name already present, compared case-insensitively, returns the existing entry without
        /// replacing its description.
        /// </summary>
        public ExecutionReportListItem AddListItem(string name, string description)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            
            var result = GetListItem(name);
            if (result != null)
                return result;

            result = new ExecutionReportListItem
            {
                Name = name,
                Description = description
            };
            _listItems.Add(result);
            return result;
        }

        /// <summary>
        /// Removes only the first case-insensitive match; unknown names are ignored.
        /// </summary>
        public void RemoveListItem(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            var listItem = GetListItem(name);
            if (listItem != null)
                _listItems.Remove(listItem);
        }

        public ExecutionReportListItem GetListItem(string name)
        {
            return _listItems.Where(e =>
                string.Equals(name, e.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        internal override XmlExecutionReportBaseItem InternalToXmlObject()
        {
            var xmlObject = base.InternalToXmlObject() as XmlExecutionReportList;
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            xmlObject.ListItems = new XmlExecutionReportListItem[ListItems.Count];
            for (int i = 0; i < ListItems.Count; i++)
            {
                xmlObject.ListItems[i] = ListItems[i].ToXmlObject();
            }
            return xmlObject;
        }

        /// <summary>
        /// XML entries are appended without the name check AddListItem applies, so duplicate names
        /// in the XML survive the load.
        /// </summary>
        internal override void InternalFromXmlObject(XmlExecutionReportBaseItem o)
        {
            var xmlObject = o as XmlExecutionReportList;
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            base.InternalFromXmlObject(xmlObject);

            if (xmlObject.ListItems != null)
            {
                foreach (XmlExecutionReportListItem i in xmlObject.ListItems)
                {
                    ListItems.Add(ExecutionReportListItem.FromXmlObject(i));
                }
            }
        }
    }


    /// <summary>
    /// Holds an attribute's values before and after a change; both lists keep positions, and a null
    /// entry stands for a value that had no XML text.
    /// </summary>
    public sealed class ExecutionReportAttributeItem : IEDSReportAttributeItem
    {
        private readonly List<object> _oldValues = new List<object>();
        private readonly List<object> _newValues = new List<object>();

        public string LdapName { get; set; }
        public ArsAttributeType Type { get; set; }

        public IList<object> OldValues
        {
            get { return _oldValues; }
        }

        public IList<object> NewValues
        {
            get { return _newValues; }
        }

        /// <summary>
        /// Each value array stays null when its list is empty; otherwise every value is converted
        /// one by one, so the XML arrays match the lists in length and order.
        /// </summary>
        public XmlExecutionReportAttributeItem ToXmlObject()
        {
            var xmlObject = new XmlExecutionReportAttributeItem();
            xmlObject.Name = LdapName;
            xmlObject.Type = Type;
            if (OldValues.Count > 0)
            {
                int i = 0;
                xmlObject.OldValues =
                    new XmlArsAttributeValue[OldValues.Count];
                foreach (object o in OldValues)
                {
                    xmlObject.OldValues[i++] =
                        Requests.RequestSerializationHelpers.ConvertArsAttributeValueToXmlObject(o);
                }
            }
            if (NewValues.Count > 0)
            {
                int i = 0;
                xmlObject.NewValues =
                    new XmlArsAttributeValue[NewValues.Count];
                foreach (object o in NewValues)
                {
                    xmlObject.NewValues[i++] =
                        Requests.RequestSerializationHelpers.ConvertArsAttributeValueToXmlObject(o);
                }
            }
            return xmlObject;
        }

        /// <summary>
        /// Every value is converted with the item-level Type, so all values of one attribute share
        /// that type. An entry without XmlValue becomes a null placeholder instead of being
        /// dropped: if the second of three old values has none, OldValues loads as first, null,
        /// third and keeps a count of three. A null array loads as an empty list, which matches how
        /// ToXmlObject writes empty lists.
        /// </summary>
        public static ExecutionReportAttributeItem FromXmlObject(XmlExecutionReportAttributeItem xmlObject)
        {
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            var result = new ExecutionReportAttributeItem();
            result.LdapName = xmlObject.Name;
            result.Type = xmlObject.Type;
            if (xmlObject.OldValues != null)
            {
                foreach (XmlArsAttributeValue i in xmlObject.OldValues)
                {
                    object value = null;
                    if (!string.IsNullOrEmpty(i.XmlValue))
                    {
                        value = Requests.RequestSerializationHelpers.ConvertXmlObjectToArsAttributeValue(
                            i, xmlObject.Type);
                    }
                    result.OldValues.Add(value);
                }
            }
            if (xmlObject.NewValues != null)
            {
                foreach (XmlArsAttributeValue i in xmlObject.NewValues)
                {
                    object value = null;
                    if (!string.IsNullOrEmpty(i.XmlValue))
                    {
                        value = Requests.RequestSerializationHelpers.ConvertXmlObjectToArsAttributeValue(
                            i, xmlObject.Type);
                    }
                    result.NewValues.Add(value);
                }
            }
            return result;
        }
    }

    public sealed class ExecutionReportObjectItem : IEDSReportObjectItem
    {
        public string LinkTo { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public ExecutionReportObjectItemType Type { get; set; }

        public XmlExecutionReportObjectItem ToXmlObject()
        {
            var xmlObject = new XmlExecutionReportObjectItem();
            xmlObject.Type = Type;
            xmlObject.LinkTo = LinkTo;
            xmlObject.DisplayName = DisplayName;
            xmlObject.Description = Description;
            return xmlObject;
        }

        /// <summary>
        /// Copies the four fields as they are; only a null input is rejected.
        /// </summary>
        public static ExecutionReportObjectItem FromXmlObject(XmlExecutionReportObjectItem xmlObject)
        {
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            var result = new ExecutionReportObjectItem();
            result.Type = xmlObject.Type;
            result.LinkTo = xmlObject.LinkTo;
            result.DisplayName = xmlObject.DisplayName;
            result.Description = xmlObject.Description;
            return result;
        }
    }

    public sealed class ExecutionReportListItem
    {
        public string Name { get; set; }
        public string Description { get; set; }

        public XmlExecutionReportListItem ToXmlObject()
        {
            var xmlObject = new XmlExecutionReportListItem();
            xmlObject.Name = Name;
            xmlObject.Description = Description;
            return xmlObject;
        }

        /// <summary>
        /// Mirrors ToXmlObject; null strings stay null.
        /// </summary>
        public static ExecutionReportListItem FromXmlObject(XmlExecutionReportListItem xmlObject)
        {
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            var result = new ExecutionReportListItem();
            result.Name = xmlObject.Name;
            result.Description = xmlObject.Description;
            return result;
        }
    }
}
