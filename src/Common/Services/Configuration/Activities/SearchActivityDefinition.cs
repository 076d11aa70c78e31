/*
 * Defines a search activity by its description, scope-and-filter options and additional
 * parameters, and round-trips it through XML. ToXml builds an XmlSearchActivityDefinition and
 * serializes it with the shared Request.XmlSerializer. FromXml deserializes, casts the result and
 * hands it through FromXmlObject to the private converting constructor.
 */
namespace ActiveRoles.Common.Services.Configuration.Activities {
    public class SearchActivityDefinition : ActivityDefinition {
        public XmlObjects.XmlSearchActivityOptions ScopeAndFilter { get; set; }
        public XmlObjects.SearchActivityAdditionalParameters AdditionalParameters { get; set; }

        public SearchActivityDefinition() {
            this.AdditionalParameters = new XmlObjects.SearchActivityAdditionalParameters();
            this.ScopeAndFilter = new XmlObjects.XmlSearchActivityOptions();
        }

        /// <summary>
        /// Private, so XML objects enter only through FromXmlObject or FromXml; a missing
        /// AdditionalParameters value yields a default instance, while ScopeAndFilter is taken as
        /// is and can stay null.
        /// </summary>
        private SearchActivityDefinition(XmlObjects.XmlSearchActivityDefinition obj) {
            this.Description = obj.Description;
            this.ScopeAndFilter = obj.ScopeAndFilter;
            this.AdditionalParameters = obj.AdditionalParameters == null ? new XmlObjects.SearchActivityAdditionalParameters() : new XmlObjects.SearchActivityAdditionalParameters(obj.AdditionalParameters);
        }

        #region IActivityDefinition members

        public override string ToXml() {
            return ActiveRoles.Requests.Request.XmlSerializer.Serialize(this.ToXmlObject());
        }

        #endregion

        public static SearchActivityDefinition FromXml(string xml) {
            var doc = ActiveRoles.Requests.Request.XmlSerializer.Deserialize(xml);
            return SearchActivityDefinition.FromXmlObject((XmlObjects.XmlSearchActivityDefinition)doc);
        }

        public XmlObjects.XmlSearchActivityDefinition ToXmlObject() {
            return new XmlObjects.XmlSearchActivityDefinition {
                Description = this.Description,
                AdditionalParameters = new XmlObjects.SearchActivityAdditionalParameters( this.AdditionalParameters ),
                ScopeAndFilter = this.ScopeAndFilter
            };
        }

        public static SearchActivityDefinition FromXmlObject(XmlObjects.XmlSearchActivityDefinition obj) {
            return new SearchActivityDefinition(obj);
        }
    }
}
