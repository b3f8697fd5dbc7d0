// Stand-in for the web server (IIS's part): the object living in the site's ASP.NET application
// domain, and the worker request that carries one request into ASP.NET and its answer back out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebServer
{
    [Serializable]
    public class Answer
    {
        public int Status;
        public string[][] Headers;
        public byte[] Body;
    }

    public class Host : MarshalByRefObject
    {
        // Lives as long as the server does.
        public override object InitializeLifetimeService() => null;

        public Answer Process(string verb, string rawUrl, string[][] headers, byte[] body, string remoteAddress, int remotePort)
        {
            var request = new WorkerRequest(verb, rawUrl, headers, body, remoteAddress, remotePort);
            HttpRuntime.ProcessRequest(request);
            request.Done.WaitOne();
            return new Answer
            {
                Status = request.Status,
                Headers = request.ResponseHeaders.ToArray(),
                Body = request.ResponseBody.ToArray()
            };
        }
    }

    public class WorkerRequest : SimpleWorkerRequest
    {
        private readonly string _verb, _rawUrl, _path, _query, _remoteAddress;
        private readonly int _remotePort;
        private readonly string[][] _headers;
        private readonly byte[] _body;

        public readonly ManualResetEvent Done = new ManualResetEvent(false);
        public int Status = 200;
        public readonly List<string[]> ResponseHeaders = new List<string[]>();
        public readonly MemoryStream ResponseBody = new MemoryStream();

        public WorkerRequest(string verb, string rawUrl, string[][] headers, byte[] body, string remoteAddress, int remotePort)
            : base(string.Empty, string.Empty, TextWriter.Null)
        {
            _verb = verb;
            _rawUrl = rawUrl;
            var q = rawUrl.IndexOf('?');
            _path = Uri.UnescapeDataString(q < 0 ? rawUrl : rawUrl.Substring(0, q));
            _query = q < 0 ? string.Empty : rawUrl.Substring(q + 1);
            _headers = headers;
            _body = body;
            _remoteAddress = remoteAddress;
            _remotePort = remotePort;
        }

        public override string GetHttpVerbName() => _verb;
        // The answer goes back whole (HttpListener frames it), so ASP.NET must not chunk it.
        public override string GetHttpVersion() => "HTTP/1.0";
        public override string GetRawUrl() => _rawUrl;
        public override string GetUriPath() => _path;
        public override string GetFilePath() => _path;
        /// <summary>
        /// Always empty, so the whole path is taken as the file path, whereas IIS splits off any
        /// path info that follows the handler's file, as in /page.aspx/extra.
        /// </summary>
        public override string GetPathInfo() => string.Empty;
        public override string GetQueryString() => _query;
        public override string GetRemoteAddress() => _remoteAddress;
        public override int GetRemotePort() => _remotePort;
        /// <summary>
        /// Fixed at the loopback address, whereas IIS reports the local address that the connection
        /// actually came in on.
        /// </summary>
        public override string GetLocalAddress() => "127.0.0.1";

        public override string GetKnownRequestHeader(int index) => Header(GetKnownRequestHeaderName(index));
        public override string GetUnknownRequestHeader(string name) => Header(name);
        public override string[][] GetUnknownRequestHeaders() =>
            Array.FindAll(_headers, h => GetKnownRequestHeaderIndex(h[0]) < 0);

        private string Header(string name) =>
            Array.Find(_headers, h => string.Equals(h[0], name, StringComparison.OrdinalIgnoreCase))?[1];

        public override byte[] GetPreloadedEntityBody() => _body;
        public override int GetPreloadedEntityBodyLength() => _body.Length;
        public override int GetTotalEntityBodyLength() => _body.Length;
        public override bool IsEntireEntityBodyIsPreloaded() => true;
        public override int ReadEntityBody(byte[] buffer, int size) => 0;

        public override void SendStatus(int statusCode, string statusDescription) => Status = statusCode;
        public override void SendKnownResponseHeader(int index, string value) =>
            ResponseHeaders.Add(new[] { GetKnownResponseHeaderName(index), value });
        public override void SendUnknownResponseHeader(string name, string value) =>
            ResponseHeaders.Add(new[] { name, value });

        public override void SendResponseFromMemory(byte[] data, int length) => ResponseBody.Write(data, 0, length);
        public override void SendResponseFromMemory(IntPtr data, int length)
        {
            var bytes = new byte[length];
            Marshal.Copy(data, bytes, 0, length);
            ResponseBody.Write(bytes, 0, length);
        }
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
            {
                file.Position = offset;
                var bytes = new byte[length];
                var read = file.Read(bytes, 0, bytes.Length);
                ResponseBody.Write(bytes, 0, read);
            }
        }

        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() => Done.Set();
    }
}
