// Stand-in for the web server (IIS's part): an HttpListener on 127.0.0.1 that hands each request to
// ASP.NET in the site's application domain. Usage: mono WebServer.exe [port] [site folder]; the
// port defaults to MEMBEREXPORT_PORT, else 8080; the site folder to the current one. WebServer.exe
// must also lie in the site's bin folder (ASP.NET loads Host from there).
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Web.Hosting;

namespace WebServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 && args[0] != "" ? args[0] : Environment.GetEnvironmentVariable("MEMBEREXPORT_PORT") ?? "8080";
            var sitePath = Path.GetFullPath(args.Length > 1 ? args[1] : ".");

            var host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", sitePath);
            var listener = new HttpListener();
            // Bound to the loopback address only, so unlike a site hosted by IIS it cannot be
            // reached from other machines.
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"Serving {sitePath} on http://127.0.0.1:{port}/");

            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(host, context));
            }
        }

        private static void Handle(Host host, HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                var headers = new string[request.Headers.Count][];
                for (var i = 0; i < headers.Length; i++)
                    headers[i] = new[] { request.Headers.GetKey(i), request.Headers.Get(i) };
                var body = new MemoryStream();
                request.InputStream.CopyTo(body);

                var answer = host.Process(request.HttpMethod, request.RawUrl, headers, body.ToArray(),
                    request.RemoteEndPoint.Address.ToString(), request.RemoteEndPoint.Port);

                response.StatusCode = answer.Status;
                foreach (var header in answer.Headers)
                {
                    var name = header[0];
                    if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        response.ContentType = header[1];
                    else if (!name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)
                             && !name.Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase)
                             && !name.Equals("Connection", StringComparison.OrdinalIgnoreCase)
                             && !name.Equals("Keep-Alive", StringComparison.OrdinalIgnoreCase))
                        response.AddHeader(name, header[1]);
                }
                response.ContentLength64 = answer.Body.Length;
                response.OutputStream.Write(answer.Body, 0, answer.Body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }
    }
}
