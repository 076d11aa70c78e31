/*
 * Carries a CRUD entity rule as an ArsToken array and converts it to and from
 * XmlCRUDEntityDefinition; both directions pass the same array reference, so changes to its
 * elements show on both sides.
 */
using System.Xml.Serialization;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services.Configuration.Activities {
	public class CRUDEntityDefinition {

		public ArsToken[] Rule { get; set; }
		

		public CRUDEntityDefinition() {
		}

		public CRUDEntityDefinition(XmlCRUDEntityDefinition obj) {

			Rule = obj.Rule;
		}


		public XmlCRUDEntityDefinition ToXmlObject() {
		    return new XmlCRUDEntityDefinition {
		            Rule = Rule
		        };
		}

		public static CRUDEntityDefinition FromXmlObject(XmlCRUDEntityDefinition obj) {
			return new CRUDEntityDefinition(obj);
		}
	}
}
