/*
 * At application start, registers the Web API configuration, then the global MVC filters, then the
 * MVC routes.
 */
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;

namespace dalviDor
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }
}
