/*
 * Holds a category, a type and an optional request. It converts them to and from
 * XmlOperationFragment, the form used for XML, and Clone copies them, cloning the request rather
 * than sharing it.
 */
using System;

namespace ActiveRoles.Common.Services
{
    public class OperationFragment
    {
        private Requests.Request _requestFragment;
        private string _category;
        private string _type;

        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public Requests.Request RequestFragment
        {
            get { return _requestFragment; }
            set { _requestFragment = value; }
        }

        public XmlObjects.XmlOperationFragment ToXmlObject()
        {
            XmlObjects.XmlOperationFragment xmlOperationFragment = new ActiveRoles.XmlObjects.XmlOperationFragment();
            xmlOperationFragment.Category = _category;
            xmlOperationFragment.Type = _type;
            // A null request is left unset in the XML object rather than calling ToXmlObject on
            // null.
            if (this.RequestFragment != null)
                xmlOperationFragment.RequestFragment = this.RequestFragment.ToXmlObject();

            return xmlOperationFragment;
        }

        /// <summary>
        /// xmlOpFragment must not be null, since its properties are read without a check.
        /// </summary>
        public static OperationFragment FromXmlObject(XmlObjects.XmlOperationFragment xmlOpFragment)
        {
            OperationFragment opFragment;
            opFragment = new OperationFragment();
            opFragment.Category = xmlOpFragment.Category;
            opFragment.Type = xmlOpFragment.Type;
            opFragment.RequestFragment = Requests.Request.FromXmlObject(xmlOpFragment.RequestFragment);
            return opFragment;
        }

        public OperationFragment Clone()
        {
            OperationFragment result;
            result = new OperationFragment();
            // The request is copied through its own Clone, so changing the copy's request leaves
            // the source alone, and a null request stays null; category and type are strings and
            // are shared.
            result._requestFragment = _requestFragment != null ? _requestFragment.Clone() : null;
            result._category = _category;
            result._type = _type;
            return result;
        }
    }
}
