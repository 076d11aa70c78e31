/*
 * Wraps one attribute name for CRUD activities and converts it to and from
 * XmlCRUDAttributeNameDefinition by copying Name; FromXmlObject is a static shortcut for the
 * converting constructor.
 */
using System.Xml.Serialization;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services.Configuration.Activities {
	public class CRUDAttributeNameDefinition {

		public string Name { get; set; }
		

		public CRUDAttributeNameDefinition() {
		}

		public CRUDAttributeNameDefinition(XmlCRUDAttributeNameDefinition obj) {

			Name = obj.Name;
		}


		public XmlCRUDAttributeNameDefinition ToXmlObject() {
		    return new XmlCRUDAttributeNameDefinition {
		            Name = Name
		        };
		}

		public static CRUDAttributeNameDefinition FromXmlObject(XmlCRUDAttributeNameDefinition obj) {
			return new CRUDAttributeNameDefinition(obj);
		}
	}
}
