using System;
using System.Collections.Generic;
using System.Linq;


using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// Defines the Execution Report of an ARS operation.
    /// </summary>
    public sealed class ExecutionReport : IEDSReportEx, IEDSReport
    {
        private const string Ver = "1.0";

        #region ExecutionReport ContextualData
        private ExecutionReportContext _context;
        #endregion


        /// <summary>
        /// Returns the current version of the execution report provider.
        /// </summary>
        public string Version
        {
            get { return Ver; }
        }

        #region Collapse/Expand ExecutionReportBaseItem nodes
        /// <summary>
        /// Returns all the <c>ExecutionReportBaseItem</c> having
        /// the specified id
        /// </summary>
        /// <param name="id">The <c>ExecutionReportBaseItem</c> id.</param>
        public IEnumerable<ExecutionReportBaseItem> FindById(string id)
        {
            if (id == null) { throw new ArgumentNullException("id"); }

            // Searches every level of the item tree, not only the top-level sections, and matches
            // the id case-insensitively, so "Op1" and "op1" both match. The result is lazy and
            // reflects changes made to the report before it is enumerated.
            return _sections.OfType<ExecutionReportBaseItem>()
                .TraverseCollection(e => e.Items)
                .Where(e => String.Equals(id, e.ID, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns all the <c>ExecutionReportOperationItem</c> having
        /// the specified operation id
        /// </summary>
        /// <param name="id">The <c>ExecutionReportOperationItem</c> operation id.</param>
        public IEnumerable<ExecutionReportOperationItem> FindByOperationId(string id)
        {
            if (id == null) { throw new ArgumentNullException("id"); }

            // Walks the whole tree like FindById but keeps only operation items and matches on
            // OperationID rather than ID, again ignoring case.
            return _sections.OfType<ExecutionReportBaseItem>()
                .TraverseCollection(e => e.Items)
                .OfType<ExecutionReportOperationItem>()
                .Where(e => String.Equals(id, e.OperationID, StringComparison.OrdinalIgnoreCase));
        }
        #endregion


        /// <summary>
        /// Returns a deep copy of execution report object.
        /// </summary>
        public ExecutionReport Clone()
        {
            // Round-trips through the XML form so that no child list or item is shared between the
            // copy and the original. Anything that InternalToXmlObject does not write is lost in
            // the copy.
            return FromXmlObject(ToXmlObject());
        }

        #region ExecutionReportContext Operations

        /// <summary>
        /// Set the execution report context object, used internally to associate ExecutionReport
        /// to an ARS workflow section
        /// </summary>
        /// <param name="context">The<c>ExecutionReportContext</c> object.</param>
        public void SetExecutionReportContext(ExecutionReportContext context)
        {
            // The context is held by reference and read on every GetCurrentSection call, so later
            // changes to the same context object change which section is current.
            _context = context;   
        }

        /// <summary>
        /// Clear the execution report context object
        /// </summary>
        public void ClearExecutionReportContext()
        {
            _context = null;
        }

        #endregion

        #region IEDSReportEx Members

        /// <summary>
        /// Returns the number of all <see cref="ExecutionReportSection"/> objects
        /// associated with the current execution report. 
        /// </summary>
        public int SectionCount
        {
            get
            {
                return _sections.Count;
            }
        }

        /// <summary>
        /// Returns all the <see cref="ExecutionReportSection"/> objects
        /// associated with the current execution report.
        /// </summary>
        public IEnumerable<ExecutionReportSection> GetAllSection()
        {
            foreach (ExecutionReportSection section in _sections)
            {
                yield return section;
            }
        }

        /// <summary>
        /// Returns the currently active section
        /// </summary>
        public ExecutionReportSection GetCurrentSection()
        {
            // A missing context and a context with an empty SectionID are both rejected, so there
            // is no implicit default section.
            if (_context == null || String.IsNullOrEmpty(_context.SectionID))
            {
                throw new ArgumentNullException("ExecutionReportContext");
            }
            
            // On first use the section is created and filled from the context. Later calls return
            // the existing section and leave its workflow fields as they were, even if the context
            // has changed since.
            ExecutionReportSection section = GetSection(_context.SectionID);
            if (section == null)
            {
                section = AddSection(_context.SectionID);
                section.WorkflowName = _context.WorkflowName;
                section.WorkflowGuid = _context.WorkflowGuid;
                section.IsActivitySection = _context.IsActivitySection;
                // The context holds a DN, but the section stores the friendly name derived from
                // it.
                section.ActivityTarget = ObjectInformation.GetFriendlyNamebyDN(_context.ActivityTarget);
            }
            return section;

        }

        /// <summary>
        /// Adds a new section to execution report. Raises an exception
        /// if the section already exists, use <see cref="GetSection"/> to check if the 
        /// section existed or not
        /// </summary>
        /// <param name="id">The section id to be added</param>
        public ExecutionReportSection AddSection(string id)
        {
            // Section ids are unique without regard to case, so adding "A" after "a" throws as
            // well.
            if (GetSection(id) != null)
            {
                throw new InvalidOperationException("section");
            }

            ExecutionReportSection section = new ExecutionReportSection(id);
            _sections.Add(section);
            return section;
        }

        /// <summary>
        /// Retrieve a <see cref="ExecutionReportSection"/> object by id, return null if the section 
        /// doesn't exist.
        /// </summary>
        /// <param name="id">The section id to retreive</param>
        public ExecutionReportSection GetSection(string id)
        {
            // A null id finds nothing, because String.Equals returns false when only one side is
            // null, and section ids are never null.
            return _sections.Where(e => String.Equals(id, e.ID, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }


        /// <summary>
        /// The explicit interface members forward to the public methods so that callers using
        /// either interface get the same concrete section.
        /// </summary>
        IEDSReportSection IEDSReport.GetCurrentSection()
        {
            return GetCurrentSection();
        }        

        IEDSReportSectionEx IEDSReportEx.GetCurrentSection()
        {
            return GetCurrentSection();
        }

        IEDSReportSectionEx IEDSReportEx.AddSection(string id)
        {
            return AddSection(id);
        }

        IEDSReportSectionEx IEDSReportEx.GetSection(string id)
        {
            return GetSection(id);
        }

        #endregion

        /// <summary>
        /// Returns a new <see cref="XmlExecutionReport"/> object based on current execution report
        /// </summary>
        public XmlExecutionReport ToXmlObject()
        {
            XmlExecutionReport document = new XmlExecutionReport();
            document.Sections = new XmlExecutionReportSection[_sections.Count];
            for (int s = 0; s < _sections.Count; s++)
            {
                // Sections are written in insertion order, and that order comes back on load.
                document.Sections[s] = (XmlExecutionReportSection)_sections[s].InternalToXmlObject();
            }
            return document;
        }

        /// <summary>
        /// Returns a new <see cref="ExecutionReport"/> object based on a <see cref="XmlExecutionReport"/>
        /// </summary>
        public static ExecutionReport FromXmlObject(XmlExecutionReport xmlObject)
        {
            // A null Sections array is rejected, so an empty report must carry an empty array.
            // This makes the null check inside the method always true.
            if (xmlObject == null || xmlObject.Sections == null) { throw new ArgumentNullException("xmlObject"); }

            ExecutionReport executionReportDocument = new ExecutionReport();
            // sections
            if (xmlObject.Sections != null)
            {
                foreach (XmlExecutionReportSection xmlSection in xmlObject.Sections)
                {
                    // The provider builds each section from its XML type, and the cast assumes
                    // every entry is a section.
                    executionReportDocument._sections.Add((ExecutionReportSection)ExecutionReportProvider.FromXmlObject(xmlSection));
                }
            }
            return executionReportDocument;
        }

        #region Sections
        /// <summary>
        /// Kept in insertion order. SectionCount, GetAllSection and serialization all depend on
        /// that order.
        /// </summary>
        private readonly List<ExecutionReportSection> _sections = new List<ExecutionReportSection>();        
        #endregion
    }
}
