/*
 * Holds one attribute change for a CRUD activity: the attribute name, the operation, its values
 * and a flag to drop the attribute from the request. It converts to and from the
 * XmlCRUDAttributeDefinition serialization object, mapping each value through
 * CRUDAttributeValueDefinition in both directions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services.Configuration.Activities {
	public class CRUDAttributeDefinition {

		public string Name { get; set; }
		
		public ArsAttributeOperation Operation { get; set; }
		
		public List<CRUDAttributeValueDefinition> Values { get; set; }

		public bool RemoveFromRequest { get; set; }

		/// <summary>
		/// New definitions default to a Replace operation and an empty value list, so ToXmlObject
		/// can enumerate Values straight away.
		/// </summary>
		public CRUDAttributeDefinition() {
			this.Operation = ArsAttributeOperation.Replace;
		        Values = new List<CRUDAttributeValueDefinition>();
		}

		public CRUDAttributeDefinition(XmlCRUDAttributeDefinition obj)
            {

		        Name = obj.Name;
		        this.Operation = obj.Operation;
		        RemoveFromRequest = obj.RemoveFromRequest;
		        Values = obj.Values != null ? obj.Values.Select(item => new CRUDAttributeValueDefinition(item)).ToList() : new List<CRUDAttributeValueDefinition>();
		}


		public XmlCRUDAttributeDefinition ToXmlObject() {
		    return new XmlCRUDAttributeDefinition {
		            Name = Name,
		            Operation = this.Operation,
		            RemoveFromRequest = RemoveFromRequest,
		            Values = Values.Select(item => item.ToXmlObject()).ToArray()
		        };
		}

		public static CRUDAttributeDefinition FromXmlObject(XmlCRUDAttributeDefinition obj) {
			return new CRUDAttributeDefinition(obj);
		}
	}
}
