/*
 * Handles sign-in and sign-out. checkLogin passes the posted email and password to AccountsBO. On
 * success it stores the returned user in SessionHelper according to TYPE and sends them to Home;
 * otherwise it redirects back to the login index. LogOutUser clears the session through
 * SessionHelper.ResetSession and returns to that same index.
 */
using DalviDor.SessionManagement;
using BusinessEntities;
using DATAMODEL;
using System;

using System.Data.Entity;
using System.Data.Common;


using System.Web;
using System.Web.Mvc;

namespace dalviDor.Controllers
{
    public class AccountsController : Controller
    {
        //
        // GET: /Accounts/
        
       
        public ActionResult View1()
        {
            return View();
        }
        
        public ActionResult Index()
        {
            return View();
        }

        [HttpPost]
        public ActionResult checkLogin(USER pUser)
        {
          
            USER outuser;
            AccountsBO _ABO=new AccountsBO();
            bool _out=_ABO.AuthenticateUser(pUser.EMAIL,pUser.PWD,out outuser);
            if (_out)
            {
                // TYPE 1 fills both AdminSession and UserSession, so such a user is present in
                // either session; TYPE 2 sets only UserSession.
                if (outuser.TYPE == 1)
                {
                    SessionHelper.AdminSession = outuser;
                    SessionHelper.UserSession = outuser;
                    return RedirectToAction("Index", "Home");
                }
               else if (outuser.TYPE == 2)
                {
                    SessionHelper.UserSession = outuser;
                    return RedirectToAction("Index", "Home");
                }
                // An authenticated user whose TYPE is neither 1 nor 2 gets no session and lands
                // back on the login page.
                return RedirectToAction("Index");
            }
            else
            {
                return RedirectToAction("Index");
            }
        }
        public ActionResult LogOutUser()
        {
            SessionHelper.ResetSession();
            return RedirectToAction("Index","Accounts");
        }
    }
}
