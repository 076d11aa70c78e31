using System;
using System.Collections.Generic;
using System.Linq;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public sealed class ExecutionReportSection: ExecutionReportBaseItem, IEDSReportSectionEx, IEDSReportSection
    {
        /// <summary>
        /// Counts the items added through the Add* methods and feeds the generated ids. It is saved
        /// in XML so that ids generated after reload do not restart.
        /// </summary>
        private int _internalCount;

        #region Constructors
        internal ExecutionReportSection(string id): base(id)
        {
        }

        internal ExecutionReportSection()
        {
        }
        #endregion

        #region ExecutionReportSection Properties

        /// <summary>
        /// Returns the Type of the execution report item
        /// </summary>
        public override ExecutionReportItemType Type
        {
            get { return ExecutionReportItemType.Section; }
        }
               
        /// <summary>
        /// None means "derive from the children". Any other value is kept as set.
        /// </summary>
        ExecutionReportItemStatus _status;
        /// <summary>
        /// Gets/Sets the section Statis, the value is <see cref="XmlObjects.ExecutionReportItemStatus.None"/> if not set.        
        /// </summary>
        public override ExecutionReportItemStatus Status
        {
            get
            {
                // Once a Failed child is seen, Failed is stored and stays even if that child later
                // changes. Call ResetStatus to derive it again. If no child has failed, the result
                // stays None.
                if (_status == ExecutionReportItemStatus.None)
                {
                    foreach (ExecutionReportBaseItem item in Items)
                    {
                        if (item.Status == ExecutionReportItemStatus.Failed)
                        {
                            _status = ExecutionReportItemStatus.Failed;
                            break;
                        }
                    }
                }
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        /// <summary>
        /// Methods to reset section status. calculate the section status only if ExecutionReportItemStatus.None
        /// is set
        /// </summary>
        public void ResetStatus()
        {
            // Makes the next Status read scan the children again.
            _status = ExecutionReportItemStatus.None;
        }

        /// <summary>
        /// Gets/Sets the workflow name.
        /// </summary>
        public string WorkflowName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the workflow guid.
        /// </summary>
        public Guid WorkflowGuid
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets a value indicating whether the section is an Activity.
        /// </summary>
        public bool IsActivitySection
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the Activity target dn
        /// </summary>
        public string ActivityTarget
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Refreshes all data pertaining to section , should be 
        /// called if any childs are added or modified
        /// </summary>
        public void RefreshSectionData()
        {
            ModifiedTime = DateTime.UtcNow;
            // Overwrites any Description a caller set with the refresh time. DateTime.ToString
            // uses the current culture, so the text varies between machines.
            Description = String.Format("{0} (UTC)", ModifiedTime.ToString());
        }

        #region ExecutionReportList

        /// <summary>
        /// Returns all the section <see cref="ExecutionReportBaseItem"/> 
        /// objects
        /// </summary>
        public IEnumerable<ExecutionReportBaseItem> GetAllItems()
        {
            foreach (ExecutionReportBaseItem itm in Items)
            {
                yield return itm;
            }
        }

        #endregion

        #region ExecutionReportTextItem
        /// <summary>
        /// Returns the next valid ExecutionReportTextItem ID
        /// </summary>
        public string GetNextTextItemID()
        {
            // All three id kinds share one counter. After three adds, the next text, operation or
            // list id all end in 4.
            return String.Format("{0}{1}", 
                ExecutionReportConstants.TextItemIDPrefix,
                (_internalCount + 1));
        }

        /// <summary>
        /// Returns the next valid ExecutionReportOperationItem ID
        /// </summary>
        public string GetNextOperationItemID()
        {
            return String.Format("{0}{1}", 
                ExecutionReportConstants.OperationItemIDPrefix,
                (_internalCount + 1));
        }

        /// <summary>
        /// Returns the next valid ExecutionReportList ID
        /// </summary>
        public string GetNextListID()
        {
            return String.Format("{0}{1}", 
                ExecutionReportConstants.ListIDPrefix,
                (_internalCount + 1));
        }
        #endregion

        /// <summary>
        /// Adds a new List item to section, or returns the existing
        /// item with the same id
        /// </summary>
        /// <param name="id">The ExecutionReportList id</param>
        public ExecutionReportList AddList(string id)
        {
            // If an item with this id, in any letter case, already exists, it is returned and the
            // counter is not advanced.
            if (id == null) { throw new ArgumentNullException("id"); }

            // check 
            ExecutionReportList tmpList = GetList(id);
            if (tmpList != null){ return tmpList;}

            tmpList = new ExecutionReportList(id);
            // The counter moves only when an item is really added, so repeated calls with an
            // existing id do not skip numbers.
            _internalCount++;
            Items.Add(tmpList);
            return tmpList;
        }

        /// <summary>
        /// Gets a <see cref="ExecutionReportList"/> object by id
        /// or returns null if no item exists.
        /// </summary>
        public ExecutionReportList GetList(string id)
        {
            // Only items of the same kind are searched, so a list and a text item can share an id.
            return Items.OfType<ExecutionReportList>()
                .Where(e => String.Equals(e.ID, id, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault();
        }

        /// <summary>
        /// Returns all the section <see cref="ExecutionReportBaseItem"/> 
        /// object IDs
        /// </summary>
        public IEnumerable<string> GetAllItemIDs()
        {
            foreach (ExecutionReportBaseItem itm in Items)
            {
                yield return itm.ID;
            }
        }

        #region IEDSReportSection members

        /// <summary>
        /// Adds a text item to the end of the section.
        /// </summary>
        /// <param name="id">The ExecutionReportTextItem id</param>
        public IEDSReportTextItem AddTextItem(string id)
        {
            if (id == null) { throw new ArgumentNullException("id"); }

            // check 
            ExecutionReportTextItem tmpText = GetTextItem(id) as ExecutionReportTextItem;
            if (tmpText != null){ return tmpText;}

            tmpText = new ExecutionReportTextItem(id);
            _internalCount++;
            Items.Add(tmpText);
            return tmpText;
        }

        /// <summary>
        /// Gets a text item by id or null if no item exists.
        /// </summary>
        public IEDSReportTextItem GetTextItem(string id)
        {            
            return Items.OfType<ExecutionReportTextItem>()
                .Where(e => String.Equals(e.ID, id, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault();
        }

        /// <summary>
        /// Adds an operation item to the end the section.
        /// </summary>
        /// <param name="id">The ExecutionReportOperationItem id</param>
        /// <param name="operationID">The ARS operation id</param>
        public IEDSReportOperationItem AddOperationItem(string id, string operationID)
        {
            IEDSReportOperationItem operationItem = null;
            try
            {
                // Any failure while looking up the operation or building its report fragment is
                // swallowed and gives null, so callers must allow for a null result.
                Operation op = ExecutionReportProvider.GetOperationByID(operationID);
                operationItem = AddOperationItem(id, ExecutionReportOperationItem.GetOperationForReport(op));
            }
            catch (Exception){ }
            
            return operationItem;
        }

        /// <summary>
        /// Adds an operation item to the end the section.
        /// </summary>
        public IEDSReportOperationItem AddOperationItem(string id, ReportOperationFragment operation)
        {
            if (id == null) { throw new ArgumentNullException("id"); }
             
            // check 
            ExecutionReportOperationItem tmpOperation = GetOperationItem(id) as ExecutionReportOperationItem;
            // If the id already exists, the existing item is returned unchanged and the new
            // operation is ignored.
            if (tmpOperation != null){ return tmpOperation;}


            tmpOperation = new ExecutionReportOperationItem(id);
            tmpOperation.Operation = operation;
            if (tmpOperation.Operation != null)
            {
                // The fragment is marked as saved when it is attached. A null fragment is stored
                // as it is.
                tmpOperation.Operation.Saved = true;
            }
            
            _internalCount++;
            Items.Add(tmpOperation);
            return tmpOperation;
        }

        /// <summary>
        /// Gets an operation item by id or null if no item exists.
        /// </summary>
        public IEDSReportOperationItem GetOperationItem(string id)
        {
            return Items.OfType<ExecutionReportOperationItem>()
                .Where(e => String.Equals(e.ID, id, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault();            
        }

        /// <summary>
        /// Adds an attribute item to the end the section.
        /// </summary>
        /// <param name="id">The ExecutionReportAttributeTableItem id</param>
        public IEDSReportAttributeTableItem AddAttributeTableItem(string id)
        {
            if (id == null) { throw new ArgumentNullException("id"); }

            // check 
             ExecutionReportAttributeTableItem tmpAttributeTable =
                        GetAttributeTableItem(id) as ExecutionReportAttributeTableItem;
            if (tmpAttributeTable != null){ return tmpAttributeTable; }

            tmpAttributeTable = new ExecutionReportAttributeTableItem(id);
            _internalCount++;
            Items.Add(tmpAttributeTable);
            return tmpAttributeTable;           
        }

        /// <summary>
        /// Gets an attribute item by id or null if no item exists.
        /// </summary>
        public IEDSReportAttributeTableItem GetAttributeTableItem(string id)
        {
            return Items.OfType<ExecutionReportAttributeTableItem>()
                .Where(e => String.Equals(e.ID, id, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault();
        }

        /// <summary>
        /// Adds an object List item to the end the section
        /// </summary>
        /// <param name="id">The ExecutionReportObjectListItem id</param>
        public IEDSReportObjectListItem AddObjectListItem(string id)
        {
            if (id == null) { throw new ArgumentNullException("id"); }

            // check 
            ExecutionReportObjectListItem tmpObjectList =
                         GetObjectListItem(id) as ExecutionReportObjectListItem;
            if (tmpObjectList != null){ return tmpObjectList; }

            tmpObjectList = new ExecutionReportObjectListItem(id);
            _internalCount++;
            Items.Add(tmpObjectList);
            return tmpObjectList;
        }

        /// <summary>
        /// Gets an object List item by id or null if no item exists.
        /// </summary>
        public IEDSReportObjectListItem GetObjectListItem(string id)
        {
            return Items.OfType<ExecutionReportObjectListItem>()
                .Where(e => String.Equals(e.ID, id, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault();             
        }

        /// <summary>
        /// Adds a simple text item to the end the section, a new
        /// ExecutionReportTextItem is generated.
        /// </summary>
        public void AddTextItem(string title, string text)
        {
            // A generated id taken by an item added earlier under a manual id is skipped, so no
            // existing item is overwritten.
            while (GetTextItem(GetNextTextItemID()) != null)
                _internalCount++;
            IEDSReportTextItem tmpText = AddTextItem(GetNextTextItemID());
            if (tmpText != null)
            {
                tmpText.Title = title;
                tmpText.Description = text;
            }

            // update data
            RefreshSectionData();
        }

        /// <summary>
        /// Adds an operation item to the end the section.
        /// A new ExecutionReportOperationItem item is generated
        /// </summary>
        /// <param name="operationID">The ARS operation id</param>
        public void AddOperationItem(string operationID)
        {
            // The result is not checked. If the lookup fails, nothing is added, but the section
            // time and description are still refreshed.
            AddOperationItem(GetNextOperationItemID(), operationID);

            // update data
            RefreshSectionData();
        }

        /// <summary>
        /// Adds an attribute item to the end the section, if no items
        /// of type <see cref="ExecutionReportAttributeTableItem"/> exists
        /// one is automatically generated
        /// </summary>
        public void AddAttributeItem(string attributeLdapName, ArsAttributeType type, object oldValue, object newValue)
        {
            // if no item exists create one
            IEDSReportAttributeTableItem attributeItem = GetAttributeTableItem(ExecutionReportConstants.DefaultAttributeTableID);
            // All attribute changes go into one table with a fixed id. Its column names are set
            // only when this call creates the table.
            if (attributeItem == null)
            {
                attributeItem = AddAttributeTableItem(ExecutionReportConstants.DefaultAttributeTableID);
                attributeItem.Column1Name = ExecutionReportConstants.DefaultColumn1Name;
                attributeItem.Column2Name = ExecutionReportConstants.DefaultColumn2Name;
                attributeItem.Column3Name = ExecutionReportConstants.DefaultColumn3Name;
            }

            if (attributeItem != null)
            {
                IEDSReportAttributeItem itm = attributeItem.AddAttributeItem(attributeLdapName, type);
                if (itm != null)
                {
                    // Each call adds one old value and one new value, which may be null. Calling
                    // again with the same attribute name appends to whatever item the table
                    // returns.
                    itm.OldValues.Add(oldValue);
                    itm.NewValues.Add(newValue);
                }

                // update data
                RefreshSectionData();
            }
        }


        /// <summary>
        /// Adds an ExecutionReportObjectItem to the end the section, if no items
        /// of type <see cref="ExecutionReportObjectListItem"/> exists
        /// one is automatically generated
        /// </summary>
        public void AddObjectItem(string target, string displayName, string description,
            ExecutionReportObjectItemType type)
        {
            // if no item exists create one
            IEDSReportObjectListItem objectItem = GetObjectListItem(ExecutionReportConstants.DefaultObjectListID);
            if (objectItem == null)
            {
                // All objects go into one list with a fixed id, which is created the first time it
                // is needed.
                objectItem = AddObjectListItem(ExecutionReportConstants.DefaultObjectListID);                
            }

            if (objectItem != null)
            {
                IEDSReportObjectItem obj = objectItem.AddObjectItem(target);
                if (obj != null)
                {
                    obj.Type = type;
                    obj.DisplayName = displayName;
                    obj.Description = description;
                }

                // update data
                RefreshSectionData();
            }
        }
        #endregion

        #region Internal
        internal override XmlExecutionReportBaseItem InternalToXmlObject()
        {
            XmlExecutionReportSection xmlExecutionReportSection = base.InternalToXmlObject() as XmlExecutionReportSection;
            // Base serialization builds the XML type from Type, so a null here means the provider
            // returned some other class for sections.
            if (xmlExecutionReportSection == null) { throw new ArgumentNullException("xmlObject"); }            
            
            // specific properties            
            xmlExecutionReportSection.WorkflowName = WorkflowName;
            xmlExecutionReportSection.WorkflowGuid = WorkflowGuid;
            xmlExecutionReportSection.IsActivitySection = IsActivitySection;
            xmlExecutionReportSection.ActivityTarget = ActivityTarget;
            // The counter is saved with the section so that ids generated after Clone or reload
            // continue the sequence.
            xmlExecutionReportSection.InternalCount = _internalCount;
            return xmlExecutionReportSection;
        }

        internal override void InternalFromXmlObject(XmlExecutionReportBaseItem o)
        {
            XmlExecutionReportSection xmlExecutionReportSection = o as XmlExecutionReportSection;
            if (xmlExecutionReportSection == null) { throw new ArgumentNullException("xmlObject"); }

            // Base fields and children are loaded before the section's own fields. Status goes
            // through the override, so a stored None is derived again when read.
            base.InternalFromXmlObject(xmlExecutionReportSection);

            WorkflowName = xmlExecutionReportSection.WorkflowName;
            WorkflowGuid = xmlExecutionReportSection.WorkflowGuid;
            IsActivitySection = xmlExecutionReportSection.IsActivitySection;
            ActivityTarget = xmlExecutionReportSection.ActivityTarget;
            // If the XML count is lower than the number of stored items, the next generated id can
            // match an existing one and be reused.
            _internalCount = xmlExecutionReportSection.InternalCount;
        }
        #endregion
    }
}
