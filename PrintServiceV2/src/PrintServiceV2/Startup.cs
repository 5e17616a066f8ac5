/*
 * Builds the Web API configuration the host serves. CORS support is switched on for controllers
 * that ask for it, the two filters run on every request, and routes take the form
 * api/{controller}/{action}/{id}, so each URL names its action and may leave the id out.
 */
using System.Web.Http;
using Owin;
using PrintServiceV2.Filter;

namespace PrintServiceV2
{
    public class Startup
    {
        public void Configuration(IAppBuilder appBuilder)
        {
            HttpConfiguration config = new HttpConfiguration();
            config.EnableCors();
            config.Filters.Add(new LogDataEntryAttribute());
            config.Filters.Add(new RequestExceptionFilterAttribute());
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{action}/{id}",
                defaults: new { id = RouteParameter.Optional });
            appBuilder.UseWebApi(config);
        }
    }
}
