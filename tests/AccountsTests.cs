/*
 * Checks sign-in and access control. checkLogin picks the admin or the user session by the
 * account's type. The session filters answer Ajax requests with a JSON marker and page requests
 * with a redirect. Each changing action needs both an anti-forgery token and an admin session.
 * Session state lives in SessionHelper's static properties, so tests reset it first.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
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
            // The seeded admin's right password leads to Home and sets the admin session with
            // USER_ID 1.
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
            // A wrong password leads back to the Index action and sets no session.
            RedirectToRouteResult r = (RedirectToRouteResult)new AccountsController().checkLogin(new USER { EMAIL = "admin@dalvidor.local", PWD = "bad" });
            Assert.Equal("Index", r.RouteValues["action"]);
            Assert.Null(SessionHelper.UserSession);

            // An active account of TYPE 2 signs in with a user session but no admin session.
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
            // FakeRequest's indexer gives null for every key, so the filter can tell Ajax from
            // page requests only by the X-Requested-With header.
            ActionExecutingContext ajax = new ActionExecutingContext { HttpContext = new FakeContext("XMLHttpRequest") };
            new UserSessionExpireFilterAttribute().OnActionExecuting(ajax);
            // The marker comes back with AllowGet, so Ajax GET calls receive it too instead of an
            // error.
            JsonResult json = (JsonResult)ajax.Result;
            Assert.Equal("_Logon_", json.Data);
            Assert.Equal(JsonRequestBehavior.AllowGet, json.JsonRequestBehavior);

            // A user session does not satisfy the admin filter: with TYPE 2, the page request is
            // still sent to AdminLogin.
            SessionHelper.UserSession = new USER { TYPE = 2 };
            ActionExecutingContext page = new ActionExecutingContext { HttpContext = new FakeContext(null) };
            new AdminSessionExpireFilterAttribute().OnActionExecuting(page);
            Assert.Equal("AdminLogin", ((RedirectToRouteResult)page.Result).RouteValues["Action"]);
        }

        [Fact]
        public void ChangesNeedAnAdminsPostWithItsToken()
        {
            // One transfer row, id 1, gives Delete_transaction a row that must survive.
            db.BANK_TO_BANK_TRANSCT.Add(new BANK_TO_BANK_TRANSCT { AMOUNT = 1 });
            db.SaveChanges();
            SessionHelper.AdminSession = null;
            // Controllers and action names pair by index; UserController appears three times for
            // its three actions.
            Controller[] controllers = { new UserController(), new UserController(), new UserController(), new BankController(), new EditListController() };
            string[] actions = { "Create", "Edit", "Delete", "Delete_transaction", "OkVendorEntries" };
            for (int i = 0; i < actions.Length; i++)
            {
                ControllerContext cc = Posted(controllers[i], new NameValueCollection { { "USER_ID", "1" }, { "id", "1" }, { "RouteEntryID", "1" } }).ControllerContext;
                // A post from another site carries no token: refused before the action runs.
                Assert.Throws<HttpAntiForgeryException>(() => new ControllerActionInvoker().InvokeAction(cc, actions[i]));
                // The action's filters, as MVC runs them, send a user who is no admin to sign in.
                ActionDescriptor action = new ReflectedControllerDescriptor(controllers[i].GetType()).FindAction(cc, actions[i]);
                ActionExecutingContext x = new ActionExecutingContext(cc, action, new Dictionary<string, object>());
                // Each action filter MVC finds for the action runs against the same context.
                foreach (IActionFilter f in FilterProviders.Providers.GetFilters(cc, action).Select(f => f.Instance).OfType<IActionFilter>())
                {
                    f.OnActionExecuting(x);
                }
                Assert.Equal("AdminLogin", ((RedirectToRouteResult)x.Result).RouteValues["Action"]);
            }
            // Nothing changed: there is still only the seeded user and the one transfer.
            Assert.Equal(1, Db().USERs.Count());
            Assert.Equal(1, Db().BANK_TO_BANK_TRANSCT.Count());
        }

        /// <summary>
        /// Only Request is overridden; other HttpContextBase members keep the base behaviour of
        /// throwing NotImplementedException.
        /// </summary>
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

            /// <summary>
            /// Each read builds a new collection. For page requests the value is null, so the
            /// header reads as absent.
            /// </summary>
            public override NameValueCollection Headers { get { return new NameValueCollection { { "X-Requested-With", Requested } }; } }
        }
    }
}
