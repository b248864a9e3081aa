using System.Collections.Specialized;
using System.Web;
using System.Web.Mvc;
using TelnoMex.ActionFilter;
using dalviDor.Controllers;
using DalviDor.SessionManagement;
using DATAMODEL;
using Xunit;

namespace dalviDor.Tests
{
    public class AccountsTests : TestBase
    {
        [Fact]
        public void AdminSignsInAndOut()
        {
            SessionHelper.ResetSession();
            RedirectToRouteResult r = (RedirectToRouteResult)new AccountsController().checkLogin(new USER { EMAIL = "admin@dalvidor.local", PWD = "admin123" });
            Assert.Equal("Home", r.RouteValues["controller"]);
            Assert.Equal(1, SessionHelper.AdminSession.USER_ID);
            new AccountsController().LogOutUser();
            Assert.Null(SessionHelper.UserSession);
        }

        [Fact]
        public void WrongPasswordAndUserTypeDecideTheSession()
        {
            SessionHelper.ResetSession();
            RedirectToRouteResult r = (RedirectToRouteResult)new AccountsController().checkLogin(new USER { EMAIL = "admin@dalvidor.local", PWD = "bad" });
            Assert.Equal("Index", r.RouteValues["action"]);
            Assert.Null(SessionHelper.UserSession);

            db.USERs.Add(new USER { EMAIL = "u@x", PWD = "p", STATUS = true, TYPE = 2 });
            db.SaveChanges();
            new AccountsController().checkLogin(new USER { EMAIL = "u@x", PWD = "p" });
            Assert.NotNull(SessionHelper.UserSession);
            Assert.Null(SessionHelper.AdminSession);
        }

        [Fact]
        public void FiltersAnswerAjaxWithLogonAndPagesWithRedirects()
        {
            SessionHelper.ResetSession();
            ActionExecutingContext ajax = new ActionExecutingContext { HttpContext = new FakeContext("XMLHttpRequest") };
            new UserSessionExpireFilterAttribute().OnActionExecuting(ajax);
            JsonResult json = (JsonResult)ajax.Result;
            Assert.Equal("_Logon_", json.Data);
            Assert.Equal(JsonRequestBehavior.AllowGet, json.JsonRequestBehavior);

            SessionHelper.UserSession = new USER { TYPE = 2 };
            ActionExecutingContext page = new ActionExecutingContext { HttpContext = new FakeContext(null) };
            new AdminSessionExpireFilterAttribute().OnActionExecuting(page);
            Assert.Equal("AdminLogin", ((RedirectToRouteResult)page.Result).RouteValues["Action"]);
        }

        class FakeContext : HttpContextBase
        {
            readonly FakeRequest request;

            public FakeContext(string requestedWith)
            {
                request = new FakeRequest { Requested = requestedWith };
            }

            public override HttpRequestBase Request { get { return request; } }
        }

        class FakeRequest : HttpRequestBase
        {
            public string Requested;

            public override string this[string key] { get { return null; } }

            public override NameValueCollection Headers { get { return new NameValueCollection { { "X-Requested-With", Requested } }; } }
        }
    }
}
