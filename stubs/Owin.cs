// Stand-in for the packages Owin, Microsoft.Owin.Hosting and Microsoft.AspNet.WebApi.Owin, which are not served here.
// WebApp.Start runs the startup class's Configuration(IAppBuilder) and serves the url with an HttpListener,
// handing every request to Web API's own HttpServer for the configuration given to UseWebApi.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Web.Http;

namespace Owin
{
    /// <summary>
    /// Only Properties here; the Owin interface also declares Use, New and Build.
    /// </summary>
    public interface IAppBuilder
    {
        IDictionary<string, object> Properties { get; }
    }

    public static class WebApiAppBuilderExtensions
    {
        public static IAppBuilder UseWebApi(this IAppBuilder builder, HttpConfiguration configuration)
        {
            // Only stores a Web API HttpServer for WebApp.Start to pick up, unlike the real
            // extension, which adds Web API as middleware in the OWIN pipeline.
            builder.Properties["HttpServer"] = new HttpServer(configuration);
            return builder;
        }
    }
}

namespace Microsoft.Owin.Hosting
{
    using global::Owin;

    public static class WebApp
    {
        private class AppBuilder : IAppBuilder
        {
            public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        }

        public static IDisposable Start<TStartup>(string url)
        {
            var builder = new AppBuilder();
            typeof(TStartup).GetMethod("Configuration").Invoke(Activator.CreateInstance(typeof(TStartup)), new object[] { builder });
            var invoker = new HttpMessageInvoker((HttpServer)builder.Properties["HttpServer"]);

            var listener = new HttpListener();
            listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        try { Serve(invoker, context); }
                        catch (Exception) { context.Response.Abort(); } // the client went away
                    });
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Serve(HttpMessageInvoker invoker, HttpListenerContext context)
        {
            var request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), context.Request.Url);
            var body = new MemoryStream();
            context.Request.InputStream.CopyTo(body);
            request.Content = new ByteArrayContent(body.ToArray());
            foreach (string name in context.Request.Headers)
            {
                var values = context.Request.Headers.GetValues(name);
                if (!request.Headers.TryAddWithoutValidation(name, values))
                {
                    request.Content.Headers.TryAddWithoutValidation(name, values);
                }
            }

            using (var response = invoker.SendAsync(request, CancellationToken.None).Result)
            {
                context.Response.StatusCode = (int)response.StatusCode;
                var headers = response.Content == null ? response.Headers : response.Headers.Concat(response.Content.Headers);
                foreach (var header in headers.Where(h => h.Key != "Content-Length"))
                {
                    context.Response.Headers.Add(header.Key, string.Join(", ", header.Value));
                }
                if (response.Content != null)
                {
                    var bytes = response.Content.ReadAsByteArrayAsync().Result;
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
        }
    }
}
