/*
 * Base class for the search requests. It holds the filter, a view name, the sort keys, a
 * direction, a page size and a cookie, and it checks none of them. The matching responses derive
 * from WorkflowObjectSearchResponse, which also has a Cookie.
 */
using System.Xml.Serialization;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public abstract class WorkflowObjectSearchRequest : Request
    {
        /// <summary>
        /// Null until set; nothing in this class requires a filter.
        /// </summary>
        private WorkflowObjectFilter _filter;
        private WorkflowObjectSearchDirection _direction;
        private string _cookie;
        private string _viewName;
        /// <summary>
        /// The page size is 100 unless set, and the setter accepts any int, including zero or a
        /// negative value.
        /// </summary>
        private int _pageSize = 100;
        /// <summary>
        /// Created with the request and exposed get-only, so sort keys are added to this instance.
        /// WorkflowObjectSortKey.IsValid is false for a key with an empty name.
        /// </summary>
        private WorkflowObjectSortKeyCollection _sortKeys = new WorkflowObjectSortKeyCollection();

        public WorkflowObjectSearchRequest(string requestType)
            : base(requestType)
        {
        }

        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; }
        }

        public WorkflowObjectFilter Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        public string ViewName
        {
            get { return _viewName; }
            set { _viewName = value; }
        }

        public WorkflowObjectSortKeyCollection SortKeys
        {
            get { return _sortKeys; }
        }

        public WorkflowObjectSearchDirection Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public string Cookie
        {
            get { return _cookie; }
            set { _cookie = value; }
        }
    }
}
