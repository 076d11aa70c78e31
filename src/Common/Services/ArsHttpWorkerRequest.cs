/*
 * Serves as the worker request for one local GET of an application page and answers the runtime's
 * questions with fixed values: loopback addresses, port 80, HTTP/1.0 and no query string. The
 * URI's original text is used as the URI path, file path and raw URL alike. Status and headers are
 * dropped, and only body bytes reach the output stream, whether they come from memory, a file name
 * or a file handle.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// A GET of one page of the application, from and to this machine, whose response body is
    /// written straight into the given stream. Status and headers are not kept.
    /// </summary>
    public class ArsHttpWorkerRequest : HttpWorkerRequest
    {
        private const string LocalAddress = "127.0.0.1";

        private readonly string _path;
        private Stream _output;

        public ArsHttpWorkerRequest(Uri uri, Stream output)
        {
            ExceptionHelpers.ThrowIfNull(uri, "uri");
            ExceptionHelpers.ThrowIfNull(output, "output");
            // OriginalString keeps a relative URI such as "/page.aspx" exactly as it was written.
            _path = uri.OriginalString;
            _output = output;
        }

        /// <summary>
        /// Releases the output stream; the stream itself stays open for its owner.
        /// </summary>
        public void Close()
        {
            // After Close, any further body write or flush throws, because the stream reference is
            // null.
            _output = null;
        }

        public override string GetUriPath()
        {
            return _path;
        }

        /// <summary>
        /// Mono's base class gives no file path of its own.
        /// </summary>
        public override string GetFilePath()
        {
            return _path;
        }

        public override string GetRawUrl()
        {
            return _path;
        }

        public override string GetQueryString()
        {
            return string.Empty;
        }

        public override string GetHttpVerbName()
        {
            return "GET";
        }

        public override string GetHttpVersion()
        {
            return "HTTP/1.0";
        }

        public override string GetLocalAddress()
        {
            return LocalAddress;
        }

        public override int GetLocalPort()
        {
            return 80;
        }

        public override string GetRemoteAddress()
        {
            return LocalAddress;
        }

        public override int GetRemotePort()
        {
            return 0;
        }

        public override string GetAppPath()
        {
            // Both application paths come from HttpRuntime, so they only hold inside the hosted
            // application's domain.
            return HttpRuntime.AppDomainAppVirtualPath;
        }

        public override string GetAppPathTranslated()
        {
            return HttpRuntime.AppDomainAppPath;
        }

        /// <summary>
        /// The application's folder combined with the path below the application's own.
        /// </summary>
        public override string MapPath(string virtualPath)
        {
            // With the application at "/", "/bin/x.aspx" becomes "~/bin/x.aspx", then "bin/x.aspx"
            // with platform separators under the application folder.
            return Path.Combine(HttpRuntime.AppDomainAppPath, VirtualPathUtility.ToAppRelative(virtualPath).TrimStart('~', '/').Replace('/', Path.DirectorySeparatorChar));
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            _output.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream file = File.OpenRead(filename))
                SendResponseFromFile(file, offset, length);
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            // ownsHandle is false, so disposing the FileStream leaves the caller's handle open.
            using (FileStream file = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(handle, false), FileAccess.Read))
                SendResponseFromFile(file, offset, length);
        }

        private void SendResponseFromFile(FileStream file, long offset, long length)
        {
            file.Seek(offset, SeekOrigin.Begin);
            // A negative length means the rest of the file: a 100-byte file at offset 10 gives 90
            // bytes. Only what a single Read returns is sent.
            byte[] buffer = new byte[length < 0 ? file.Length - offset : length];
            int read = file.Read(buffer, 0, buffer.Length);
            SendResponseFromMemory(buffer, read);
        }

        public override void FlushResponse(bool finalFlush)
        {
            // The stream is flushed on every call, whether or not it is the final flush.
            _output.Flush();
        }

        public override void EndOfRequest()
        {
        }
    }
}
