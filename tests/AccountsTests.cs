using System.Web.Mvc;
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
    }
}
