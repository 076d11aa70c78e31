using System;
using System.Collections.Generic;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public abstract class ExecutionReportBaseItem : IEDSReportItem
    {
        #region Constructors
        /// <summary>
        /// Items created with an id require it to be non-null. The parameterless constructor leaves
        /// ID null until InternalFromXmlObject fills it.
        /// </summary>
        protected ExecutionReportBaseItem(string id)
        {
            if (id == null) { throw new ArgumentNullException("id"); }
            ID = id;
            // Stamped in UTC at construction. Loading from XML overwrites it with the stored time.
            ModifiedTime = DateTime.UtcNow; 
        }
        protected ExecutionReportBaseItem()
        {
            ModifiedTime = DateTime.UtcNow; 
        }
        #endregion

        #region Items
        /// <summary>
        /// Returns all the <see cref="ExecutionReportBaseItem"/> objects 
        /// for the current item      
        /// </summary>
        public List<ExecutionReportBaseItem> Items
        {
            // The live list is exposed, so callers can add or remove children directly and skip
            // the id and counter bookkeeping that sections do.
            get { return _items; }
        }
        #endregion


        #region ExecutionReportItem Properties

        /// <summary>
        /// Returns the Type of the execution report item
        /// </summary>
        public abstract ExecutionReportItemType Type
        {
            get;
        }

        /// <summary>
        /// Gets/Sets the item ID.        
        /// </summary>
        public string ID
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets/Sets the item title.        
        /// </summary>
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the item description.        
        /// </summary>
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the item Statis, the value is <see cref="XmlObjects.ExecutionReportItemStatus.None"/> if not set.        
        /// </summary>
        public virtual ExecutionReportItemStatus Status
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the item Collapsed, the default value is <b>False</b>.        
        /// </summary>
        public bool Collapsed
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the item LinkName, the value is <b>Null</b> if not set.        
        /// </summary>
        public string LinkName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the item ModifiedTime, The modification time is
        /// automatically updated when the item is created or modified
        /// </summary>
        public DateTime ModifiedTime
        {
            get;
            set;
        }

        #endregion

        #region Item methods

        /// <summary>
        /// Internal transform.  Creates the equivilent <see cref="XmlExecutionReportBaseItem"/>
        /// </summary>
        internal virtual XmlExecutionReportBaseItem InternalToXmlObject()
        {
            // The provider picks the XML subclass from Type, and subclasses rely on that by
            // casting the result back to their own XML type.
            XmlExecutionReportBaseItem xmlExecutionReportItem = ExecutionReportProvider.CreateXmlReportItem(Type);
            xmlExecutionReportItem.Type = Type;
            xmlExecutionReportItem.ID = ID;            
            xmlExecutionReportItem.Status = Status;
            xmlExecutionReportItem.Title = Title;
            xmlExecutionReportItem.Description = Description;
            xmlExecutionReportItem.Collapsed = Collapsed;
            xmlExecutionReportItem.LinkName = LinkName;
            xmlExecutionReportItem.ModifiedTime = ModifiedTime;

            // items
            xmlExecutionReportItem.Items = new XmlExecutionReportBaseItem[Items.Count];
            // Children are serialized recursively, in order. A cycle in Items would recurse
            // without end.
            for (int i = 0; i < Items.Count; i++)
            {
                xmlExecutionReportItem.Items[i] = Items[i].InternalToXmlObject();
            }

            return xmlExecutionReportItem;
        }

        internal virtual void InternalFromXmlObject(XmlExecutionReportBaseItem xmlObject)
        {
            if (xmlObject == null) { throw new ArgumentNullException("xmlObject"); }

            // ID is set from XML without a null check, unlike the constructor.
            ID = xmlObject.ID;
            Status = xmlObject.Status;
            Title = xmlObject.Title;
            Description = xmlObject.Description;
            Collapsed = xmlObject.Collapsed;
            LinkName = xmlObject.LinkName;
            ModifiedTime = xmlObject.ModifiedTime;
            // A null Items array in XML is read as no children. Loaded children are appended to
            // whatever the list already holds.
            if (xmlObject.Items != null)
            {
                // items
                foreach (XmlExecutionReportBaseItem xmlItem in xmlObject.Items)
                {
                    Items.Add(ExecutionReportProvider.FromXmlObject(xmlItem));
                }
            }
        }

        #endregion

        private readonly List<ExecutionReportBaseItem> _items = new List<ExecutionReportBaseItem>();
    }
}
