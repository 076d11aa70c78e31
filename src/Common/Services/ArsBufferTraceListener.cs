/*
 * Buffers trace output in memory instead of writing it to the inherited writer. Every TraceEvent,
 * Write and WriteLine override passes its text to FormatAndWrite. FormatAndWrite formats the text
 * with the static Format and appends it to one shared StringBuilder. GetBuffer returns everything
 * gathered so far. Format is public, so callers can format a message the same way without a
 * listener.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace ActiveRoles.Common.Services
{
    public class ArsBufferTraceListener : TextWriterTraceListener
    {
        /// <summary>
        /// Grows for the listener's whole lifetime and is never cleared here.
        /// </summary>
        private StringBuilder _builder;

        /// <summary>
        /// Native thread id, used as the thread label only when the managed thread has no name.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern int GetCurrentThreadId();

        public ArsBufferTraceListener()
        {
            _builder = new StringBuilder();
        }

        public override void TraceEvent(
            TraceEventCache eventCache,
            string source, TraceEventType eventType,
            int id, string message)
        {
            FormatAndWrite(message, eventType);
        }

        public override void TraceEvent(
            TraceEventCache eventCache,
            string source, TraceEventType eventType,
            int id, string format, params object[] args)
        {
            // With null args the format is written verbatim, so braces in it are not parsed as
            // placeholders.
            if (args != null)
            {
                FormatAndWrite(string.Format(CultureInfo.InvariantCulture, format, args), eventType);
            }
            else
            {
                FormatAndWrite(format, eventType);
            }
        }

        /// <summary>
        /// Format always ends the text with a line break, so Write behaves like WriteLine here.
        /// </summary>
        public override void Write(string message) { FormatAndWrite(message, TraceEventType.Information); }
        public override void WriteLine(string message) { FormatAndWrite(message, TraceEventType.Information); }
        /// <summary>
        /// The category is dropped from the output.
        /// </summary>
        public override void WriteLine(string message, string category) { FormatAndWrite(message, TraceEventType.Information); }

        private void FormatAndWrite(string message, TraceEventType eventType = TraceEventType.Information)
        {
            _builder.Append(Format(message, eventType, string.Format("{0}", GetCurrentThreadId())));
        }

        public static string Format(string message, TraceEventType eventType = TraceEventType.Information, string threadName = null)
        {
            var result = new StringBuilder();
            // Splits on '\n' and drops a preceding '\r', so every line ends in exactly one "\r\n".
            // Example "a\r\nb": newlinePos is 2 and message[1] is '\r', so "a" is written. i jumps
            // to 2 and the loop moves it to 3. No further '\n' is found, so "b\r\n" is added,
            // giving "a\r\nb\r\n". An empty message skips the loop and yields the header alone
            // with no line break.
            for (var i = 0; i < message.Length; i++)
            {
                var newlinePos = message.IndexOf('\n', i);

                if (newlinePos == -1)
                {
                    // Append the rest of the string and return
                    result.Append(message.Substring(i));
                    result.Append("\r\n");
                    break;
                }
                string line = "";
                if (newlinePos > i && message[newlinePos - 1] == '\r')
                {
                    line = message.Substring(i, newlinePos - 1 - i);
                }
                else
                {
                    line = message.Substring(i, newlinePos - i);
                }
                result.Append(line);
                result.Append("\r\n");
                // Moves i onto the newline; the loop's i++ then steps past it.
                i = newlinePos;
            }
            var thread = Thread.CurrentThread.Name ?? threadName;
            var now = DateTime.Now;
            // Local time in the sortable "s" pattern plus milliseconds padded to three digits. The
            // event type name appears only for Error and Warning.
            var header = TraceEventType.Error == eventType || TraceEventType.Warning == eventType
                                            ? string.Format("[{0}.{1:D3}] [{2}]: [{3}] ", now.ToString("s"), now.Millisecond, thread, Enum.GetName(typeof(TraceEventType), eventType))
                                            : string.Format("[{0}.{1:D3}] [{2}]: ", now.ToString("s"), now.Millisecond, thread);
            // Only the first line gets the header; later lines of a multi-line message do not.
            return result.Insert(0, header).ToString();
        }

        public string GetBuffer()
        {
            return _builder.ToString();
        }
    }
}
