// Stand-in for the package Microsoft.AspNet.WebApi.Cors, which is not served here.
// EnableCors adds a handler that answers a request whose Origin is one of its controller's [EnableCors] origins
// with Access-Control-Allow-Origin, and answers its preflight OPTIONS; other origins get no CORS header.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace System.Web.Http
{
    using System.Web.Http.Cors;

    public static class CorsHttpConfigurationExtensions
    {
        public static void EnableCors(this HttpConfiguration httpConfiguration)
        {
            httpConfiguration.MessageHandlers.Add(new CorsMessageHandler());
        }
    }
}

namespace System.Web.Http.Cors
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class EnableCorsAttribute : Attribute
    {
        public EnableCorsAttribute(string origins, string headers, string methods)
        {
            // Origins are matched as exact strings, so "*" allows no origin in this stub, unlike
            // Web API, where "*" allows every origin.
            Origins = origins.Split(',').Select(o => o.Trim()).ToArray();
            Headers = headers;
            Methods = methods;
        }

        public string[] Origins { get; }
        public string Headers { get; }
        public string Methods { get; }
    }

    internal class CorsMessageHandler : DelegatingHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var origin = request.Headers.Contains("Origin") ? request.Headers.GetValues("Origin").First() : null;
            var policy = origin == null ? null : FindPolicy(request);
            if (policy == null || !policy.Origins.Contains(origin))
            {
                return await base.SendAsync(request, cancellationToken);
            }

            HttpResponseMessage response;
            // Preflight always gets 200 here without checking the requested method or headers,
            // unlike Web API, which rejects what the policy disallows.
            if (request.Method == HttpMethod.Options && request.Headers.Contains("Access-Control-Request-Method"))
            {
                response = request.CreateResponse(HttpStatusCode.OK);
                response.Headers.Add("Access-Control-Allow-Methods", policy.Methods == "*" ? request.Headers.GetValues("Access-Control-Request-Method").First() : policy.Methods);
                if (request.Headers.Contains("Access-Control-Request-Headers"))
                {
                    response.Headers.Add("Access-Control-Allow-Headers", policy.Headers == "*" ? string.Join(",", request.Headers.GetValues("Access-Control-Request-Headers")) : policy.Headers);
                }
            }
            else
            {
                response = await base.SendAsync(request, cancellationToken);
            }
            response.Headers.Add("Access-Control-Allow-Origin", origin);
            return response;
        }

        private static EnableCorsAttribute FindPolicy(HttpRequestMessage request)
        {
            var configuration = request.GetConfiguration();
            var routeData = configuration.Routes.GetRouteData(request);
            if (routeData == null)
            {
                return null;
            }
            request.SetRouteData(routeData);
            try
            {
                var controller = configuration.Services.GetHttpControllerSelector().SelectController(request);
                // Only the controller's attribute is read; Web API also honors [EnableCors] on
                // actions.
                return controller.GetCustomAttributes<EnableCorsAttribute>().FirstOrDefault();
            }
            catch (HttpResponseException)
            {
                return null;
            }
        }
    }
}
