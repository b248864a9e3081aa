/*
 * Two MVC action filters that stop an action when the session object they check is null. The admin
 * variant checks SessionHelper.AdminSession and sends the browser to User/AdminLogin, while the
 * user variant checks SessionHelper.UserSession and sends it to Accounts/Index. Both answer AJAX
 * requests with the JSON string "_Logon_" instead of a redirect, so client script has to look for
 * that value.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using DalviDor.SessionManagement;

namespace TelnoMex.ActionFilter
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = true)]
    //Inherited attrivute for override session
    public class AdminSessionExpireFilterAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Setting filterContext.Result here makes MVC skip the action and execute this result
            // instead; when the session exists, Result stays null and the action runs.
            if (SessionHelper.AdminSession == null)
            {
                // An XHR would follow a redirect without the page noticing, so a JSON marker is
                // returned instead, with AllowGet so that GET calls are not refused.
                if (filterContext.HttpContext.Request.IsAjaxRequest())
                {
                    filterContext.Result = new JsonResult()
                    {
                        Data = "_Logon_",
                        JsonRequestBehavior = JsonRequestBehavior.AllowGet
                    };
                }
                else
                {
                    filterContext.Result = new RedirectToRouteResult(new RouteValueDictionary { { "Controller", "User" }, { "Action", "AdminLogin" } });
                }


            }
            base.OnActionExecuting(filterContext);
        }
    }
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = true)]
    public class UserSessionExpireFilterAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (SessionHelper.UserSession == null)
            {
                if (filterContext.HttpContext.Request.IsAjaxRequest())
                {
                    filterContext.Result = new JsonResult()
                    {
                        Data = "_Logon_",
                        JsonRequestBehavior = JsonRequestBehavior.AllowGet
                    };
                }
                else
                {
                    filterContext.Result = new RedirectToRouteResult(new RouteValueDictionary { { "Controller", "Accounts" }, { "Action", "Index" } });
                }
            }
            base.OnActionExecuting(filterContext);
        }
    }

}
