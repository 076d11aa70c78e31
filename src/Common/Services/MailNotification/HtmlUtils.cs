/*
 * Prepares notification HTML for plain-text use. GetSubjectFromTitle pulls the subject from the
 * first title element. HtmlToPlainText flattens whitespace, runs an ordered table of regex
 * replacements, and then decodes the entities that remain. CombineXhtmlBody appends the children
 * of one XHTML body to another document's body.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace ActiveRoles.Common.Services.MailNotification
{
    public class HtmlUtils
    {
        /// <summary>
        /// The order of these entries matters. Head, script and style tags are first normalized to
        /// bare tags so their content can be removed. Block tags become breaks before the catch-all
        /// "&lt;[^&gt;]*&gt;" strips every other tag. &amp;lt; and &amp;gt; are decoded only after
        /// stripping, so the decoded brackets survive. Head and style removal use greedy ".*",
        /// which removes everything from the first opening tag to the last closing tag. Script
        /// removal uses lazy ".*?" and removes each block separately.
        /// </summary>
        private static KeyValuePair<string, string>[] _replaceTokens = new[]{
                                     new KeyValuePair <string, string >("<( )*head([^>])*>","<head>"),
                                     new KeyValuePair <string, string >("(<( )*(/)( )*head( )*>)","</head>"),
                                     new KeyValuePair <string, string >("(<head>).*(</head>)",""),
                                     new KeyValuePair <string, string >("<( )*script([^>])*>","<script>"),
                                     new KeyValuePair <string, string >("(<( )*(/)( )*script( )*>)","</script>"),
                                     new KeyValuePair <string, string >("(<script>).*?(</script>)",""),
                                     new KeyValuePair <string, string >("<( )*style([^>])*>","<style>"),
                                     new KeyValuePair <string, string >("(<( )*(/)( )*style( )*>)","</style>"),
                                     new KeyValuePair <string, string >("(<style>).*(</style>)",""),
                                     new KeyValuePair <string, string >("<( )*td([^>])*>","\t"),
                                     new KeyValuePair <string, string >("<( )*br([^>])*>","\r\n"),
                                     new KeyValuePair <string, string >("<( )*ul([^>])*>","\r\n"),
                                     new KeyValuePair <string, string >("<( )*ol([^>])*>","\r\n"),
                                     new KeyValuePair <string, string >("<( )*li([^>])*>","\r\n\t"),
                                     new KeyValuePair <string, string >("<( )*div([^>])*>","\r\n\r\n"),
                                     new KeyValuePair <string, string >("<( )*tr([^>])*>","\r\n\r\n"),
                                     new KeyValuePair <string, string >("<( )*p([^>])*>","\r\n\r\n"),
                                     new KeyValuePair <string, string >("<[^>]*>",""),
                                     new KeyValuePair <string, string >(" "," "),
                                     new KeyValuePair <string, string >("&bull;"," * "),
                                     new KeyValuePair <string, string >("&lsaquo;","<"),
                                     new KeyValuePair <string, string >("&rsaquo;",">"),
                                     new KeyValuePair <string, string >("&trade;","(tm)"),
                                     new KeyValuePair <string, string >("&lt;","<"),
                                     new KeyValuePair <string, string >("&gt;",">"),
                                     new KeyValuePair <string, string >("&copy;","(c)"),
                                     new KeyValuePair <string, string >("&reg;","(r)"),
                                     new KeyValuePair <string, string >("&nbsp;"," "),                                          
                                 };

        public static string GetSubjectFromTitle(string html)
        {
            if (string.IsNullOrEmpty(html)) return string.Empty;
            // Search for the text inside the first <title></title>
            var start = html.IndexOf("<title>");
            if (start == -1) return string.Empty;

            start += "<title>".Length;

            var end = html.IndexOf("</title>", start);
            if (end == -1) return string.Empty;

            var title = html.Substring(start, end - start);
            if (string.IsNullOrEmpty(title)) return string.Empty;

            // Trims only CR and LF at the ends and turns inner breaks into spaces.
            // "\r\nWeekly\nreport\r\n" becomes "Weekly report".
            title = title.Trim('\r', '\n').Replace('\r', ' ').Replace('\n', ' ');
            return title;
        }

        public static string HtmlToPlainText(XmlDocument xhtmlBody)
        {
            if (null == xhtmlBody) return string.Empty;
            // InnerXml gives the serialized markup, which is then processed as text.
            return HtmlToPlainText(xhtmlBody.InnerXml);
        }

        public static string HtmlToPlainText(string xmlBody)
        {
            if (null == xmlBody) return string.Empty;
            var result = string.Empty;
            var htmlBody = new StringBuilder(xmlBody);
            // Source line breaks become spaces and tabs vanish, so the breaks in the output come
            // only from the tag rules. This also lets "." in the table match across the original
            // lines.
            htmlBody.Replace("\r", " ");
            htmlBody.Replace("\n", " ");
            htmlBody.Replace("\t", string.Empty);

            result = htmlBody.ToString();

            // Collapses runs of spaces, so "a   b" becomes "a b".
            result = Regex.Replace(result,
                             @"( )+",
                             " ");

            foreach (var token in _replaceTokens)
            {
                // Tag and entity matching ignores case.
                result = Regex.Replace(result,
                             @token.Key,
                             token.Value,
                             RegexOptions.IgnoreCase);
            }

            // The other entities and character references are decoded. Only trailing whitespace
            // is trimmed; leading breaks added by the tag rules stay.
            return WebUtility.HtmlDecode(result).TrimEnd();
        }

        public static void CombineXhtmlBody(XmlDocument source, XmlDocument destination)
        {
            var namespaceManager = new XmlNamespaceManager(destination.NameTable);
            // Bodies outside the XHTML namespace are not found, and the method then returns
            // without changes.
            namespaceManager.AddNamespace("h", "http://www.w3.org/1999/xhtml");

            var bodySource = source.SelectSingleNode("//h:body", namespaceManager);
            var bodyDestination = destination.SelectSingleNode("//h:body", namespaceManager);

            if (bodySource == null || bodyDestination == null) return;
            foreach (XmlNode node in bodySource.ChildNodes)
            {
                // Each child is deep-copied into the destination document and appended after the
                // existing content. The source is left unchanged.
                bodyDestination.AppendChild(destination.ImportNode(node, true));
            }
        }
    }
}
