// Stand-in for the service's resolver assembly (ActiveRoles.Service), which can't be had here.
// MailMessageTemplate loads it by name to check rendered XHTML: this resolver serves the XHTML 1.0
// DTDs and the entity files they include from the local copies in Debian's w3c-sgml-lib package,
// and never goes to the network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;

namespace ActiveRoles.Service
{
    public class StaticDtdResolver : XmlResolver
    {
        public static readonly StaticDtdResolver Instance = new StaticDtdResolver();

        private const string DtdFolder = "/usr/share/xml/w3c-sgml-lib/schema/dtd";

        // The files by the last segment of the URI that names them.
        private static readonly Dictionary<string, string> _files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "xhtml1-strict.dtd", "REC-xhtml1-20020801/xhtml1-strict.dtd" },
            { "xhtml1-transitional.dtd", "REC-xhtml1-20020801/xhtml1-transitional.dtd" },
            { "xhtml1-frameset.dtd", "REC-xhtml1-20020801/xhtml1-frameset.dtd" },
            { "xhtml-lat1.ent", "REC-xhtml-modularization-20100729/xhtml-lat1.ent" },
            { "xhtml-symbol.ent", "REC-xhtml-modularization-20100729/xhtml-symbol.ent" },
            { "xhtml-special.ent", "REC-xhtml-modularization-20100729/xhtml-special.ent" },
        };

        public override ICredentials Credentials
        {
            set { }
        }

        /// <summary>
        /// Throws XmlException for anything that is not one of the local XHTML 1.0 files.
        /// </summary>
        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
        {
            string file;
            if (!_files.TryGetValue(Path.GetFileName(absoluteUri.AbsolutePath), out file))
                throw new XmlException(string.Format("'{0}' is not an XHTML 1.0 DTD or entity file.", absoluteUri));
            return File.OpenRead(Path.Combine(DtdFolder, file));
        }
    }
}
