/*
 * Keeps notification templates keyed by template id and loads or saves them as XML through one
 * shared NotificationTemplatesSerializer. Loading passes the serializer's list to the collection
 * constructor, which copies each entry into the map. The constructor and Add both overwrite an
 * existing id, so the last entry with that id wins. Get returns an empty string for an unknown id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ActiveRoles.Common.Services.Configuration
{
	public class NotificationTemplateCollection : IEnumerable<NotificationTemplateInfo>
	{
		public NotificationTemplateCollection()
		{ }

		public NotificationTemplateCollection(IEnumerable<NotificationTemplateInfo> templates)
		{
			templates.Aggregate(templateMap,
				(map, template) => { map[template.TemplateId] = new NotificationTemplateInfo(template.TemplateId, template.Value); return map; });
		}

		public void Add(string templateId, string value)
		{
			templateMap[templateId] = new NotificationTemplateInfo(templateId, value);
		}

		public string Get(string templateId)
		{
			NotificationTemplateInfo info;
			if (!templateMap.TryGetValue(templateId, out info))
				return string.Empty;
			return info.Value;
		}

		/// <summary>
		/// Invariant-culture comparison is case-sensitive, so ids that differ only in case are
		/// separate keys.
		/// </summary>
		private readonly Dictionary<string, NotificationTemplateInfo> templateMap = new Dictionary<string, NotificationTemplateInfo>(StringComparer.InvariantCulture);

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<NotificationTemplateInfo> GetEnumerator()
		{
			// Values are copied into a list first, so an enumeration is a snapshot and an Add
			// during a loop does not disturb it.
			return templateMap.Select(pair => pair.Value).ToList().GetEnumerator();
		}
	}

	public static class NotificationTemplates
	{
		public static NotificationTemplateCollection LoadFromXml(string xmlCollection)
		{
			return new NotificationTemplateCollection(_serializer.LoadFromXml(xmlCollection));
		}

		public static string SaveToXml(IEnumerable<NotificationTemplateInfo> templates)
		{
			return _serializer.SaveToXml(templates);
		}

		private static readonly NotificationTemplatesSerializer _serializer = new NotificationTemplatesSerializer();
	}
}    // end of namespace ActiveRoles.Common.Services.Configuration
