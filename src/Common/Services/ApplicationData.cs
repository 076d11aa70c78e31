/*
 * Holds a GUID and an XML document as application data and converts it to and from
 * XmlApplicationData for XML serialization. ToXmlObject copies both fields across. FromXmlObject
 * maps a missing GUID to Guid.Empty.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public class ApplicationData
    {
        #region Fields
        private Guid _guid;
        private XmlDocument _data;
        #endregion

        #region Public properties
        public Guid Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        public XmlDocument Data
        {
            get { return _data; }
            set { _data = value; }
        }
        #endregion

        #region Public methods

        // Converts to XML-serializable object.
        public XmlApplicationData ToXmlObject()
        {
            return new XmlApplicationData
            {
                Guid = _guid,
                Data = _data
            };
        }

        public static ApplicationData FromXmlObject(XmlApplicationData xmlApplicationData)
        {
            // The XML form's Guid is nullable, so an absent value becomes Guid.Empty. A null
            // argument throws when its members are read.
            return new ApplicationData
            {
                Guid = (xmlApplicationData.Guid.HasValue ?
                    xmlApplicationData.Guid.Value : Guid.Empty),
                Data = xmlApplicationData.Data
            };
        }
        #endregion
    }

    public class ApplicationDataCollection : Collection<ApplicationData>
    {
    }
}
