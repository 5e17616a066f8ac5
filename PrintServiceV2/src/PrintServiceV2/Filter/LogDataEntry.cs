/*
 * Two Web API filters write to the log through LogService. One runs before each action and records
 * which controller and action received data. The other runs when an action throws and records the
 * exception message and stack trace.
 */
using System;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace PrintServiceV2.Filter
{
    public class LogDataEntryAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            string controller = actionContext.ControllerContext.ControllerDescriptor.ControllerName;
            string action = actionContext.ActionDescriptor.ActionName;
            // Web API drops the Controller suffix from ControllerName, so action Print on
            // JobController logs "New data is received : Job/Print".
            logItem log = new logItem("New data is received : " + controller + "/" + action);
            var instanceLogger = new LogService();
            instanceLogger.Instance.Add(log);

        }
    }

    public class RequestExceptionFilterAttribute : ExceptionFilterAttribute
    {
        public override void OnException(HttpActionExecutedContext context)
        {
            logItem log = new logItem("Error : " + context.Exception.Message + "... \n"+ context.Exception.StackTrace);
            var instanceLogger = new LogService();
            instanceLogger.Instance.Add(log);
        }
    }
}
