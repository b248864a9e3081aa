/*
 * Lets admins manage USER records: list, create, edit and delete, each built from posted form
 * fields and passed to UserBO. Create and Edit read the same fields and turn the Permission field
 * into five boolean flags; Edit also needs USER_ID. Every POST requires an antiforgery token, and
 * any exception returns the bare view without a model. AdminLogin is the only action without
 * AdminSessionExpireFilter.
 */
using DATAMODEL;
using TelnoMex.ActionFilter;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;


namespace dalviDor.Controllers
{
    public class UserController : Controller
    {
        [AdminSessionExpireFilter]
        public ActionResult Index()
        {
            BusinessEntities.EntityBO.UserBO objUserBO = new BusinessEntities.EntityBO.UserBO();
            return View(objUserBO.allUsers());
        }
        /// <summary>
        /// Renders the login form only; no session filter runs for this action.
        /// </summary>
        public ActionResult AdminLogin()
        {
            return View();
        }

        [AdminSessionExpireFilter]
        public ActionResult Create()
        {
            return View();
        }

        [AdminSessionExpireFilter]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(FormCollection collection)
        {
            try
            {
                USER objUser = new USER();
                BusinessEntities.EntityBO.UserBO objUserBO = new BusinessEntities.EntityBO.UserBO();

                objUser.CNIC = collection["CNIC"];
                objUser.F_NAME = collection["F_NAME"];
                objUser.L_NAME = collection["L_NAME"];
                objUser.CONTACT_NO = collection["CONTACT_NO"];
                objUser.EMAIL = collection["EMAIL"];
                objUser.PWD = collection["PWD"];
                // STATUS must be "true" or "false" in any letter case and TYPE an integer;
                // otherwise Parse throws and the catch shows the form again.
                objUser.STATUS = bool.Parse(collection["STATUS"]);
                objUser.TYPE = int.Parse(collection["TYPE"]);

                // When several values are posted under Permission, FormCollection joins them with
                // commas, and a missing field becomes empty so every flag ends false. Each check
                // is a substring test: "1,3,5" sets SUPERVISION, EDIT_OPTION and ADD_VOUCHER and
                // clears ADD_OPTION and DELETE_OPTION.
                string Permissions = collection["Permission"] ?? "";

                if (Permissions.Contains("1"))
                {
                    objUser.SUPERVISION = true;
                }
                else
                {
                    objUser.SUPERVISION = false;
                }
                if (Permissions.Contains("2"))
                {
                    objUser.ADD_OPTION = true;
                }
                else
                {
                    objUser.ADD_OPTION = false;
                }
                if (Permissions.Contains("3"))
                {
                    objUser.EDIT_OPTION = true;
                }
                else
                {
                    objUser.EDIT_OPTION = false;
                }
                if (Permissions.Contains("4"))
                {
                    objUser.DELETE_OPTION = true;
                }
                else
                {
                    objUser.DELETE_OPTION = false;
                }
                if (Permissions.Contains("5"))
                {
                    objUser.ADD_VOUCHER = true;
                }
                else
                {
                    objUser.ADD_VOUCHER = false;
                }
                // Reached only if every parse succeeded; an exception from CreateUsers also falls
                // to the catch.
                objUserBO.CreateUsers(objUser);

                return RedirectToAction("Index");


            }
            catch

            {
                // Returns the Create view with no model and no error message.
                return View();
            }
        }
        [AdminSessionExpireFilter]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(FormCollection collection)
        {
            try
            {

                USER objUser = new USER();
                BusinessEntities.EntityBO.UserBO objUserBO = new BusinessEntities.EntityBO.UserBO();
                // A new USER carrying the posted USER_ID goes to UpdateUsers, so the values it
                // holds come only from the form, PWD included; which of them get written is up to
                // UpdateUsers.
                objUser.USER_ID = int.Parse(collection["USER_ID"]);
                objUser.CNIC = collection["CNIC"];
                objUser.CONTACT_NO = collection["CONTACT_NO"];
                objUser.F_NAME = collection["F_NAME"];
                objUser.L_NAME = collection["L_NAME"];
                objUser.EMAIL = collection["EMAIL"];
                objUser.PWD = collection["PWD"];
                objUser.STATUS = bool.Parse(collection["STATUS"]);
                objUser.TYPE = int.Parse(collection["TYPE"]);

                // Same mapping as Create: any permission absent from the posted string is set to
                // false on the object sent to UpdateUsers.
                string Permissions = collection["Permission"] ?? "";

                if (Permissions.Contains("1"))
                {
                    objUser.SUPERVISION = true;
                }
                else
                {
                    objUser.SUPERVISION = false;
                }
                if (Permissions.Contains("2"))
                {
                    objUser.ADD_OPTION = true;
                }
                else
                {
                    objUser.ADD_OPTION = false;
                }
                if (Permissions.Contains("3"))
                {
                    objUser.EDIT_OPTION = true;
                }
                else
                {
                    objUser.EDIT_OPTION = false;
                }
                if (Permissions.Contains("4"))
                {
                    objUser.DELETE_OPTION = true;
                }
                else
                {
                    objUser.DELETE_OPTION = false;
                }
                if (Permissions.Contains("5"))
                {
                    objUser.ADD_VOUCHER = true;
                }
                else
                {
                    objUser.ADD_VOUCHER = false;
                }

                objUserBO.UpdateUsers(objUser);
                return RedirectToAction("Index");
            }
            catch
            {
                return View();
            }
        }

        [AdminSessionExpireFilter]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Delete(FormCollection collection)
        {
            try
            {
                BusinessEntities.EntityBO.UserBO objUserBO = new BusinessEntities.EntityBO.UserBO();
                // Only USER_ID is filled in; every other USER field stays at its default when
                // passed to DeleteUsers.
                USER user = new USER();
                user.USER_ID = int.Parse(collection["USER_ID"]);
                objUserBO.DeleteUsers(user);

                return RedirectToAction("Index");
            }
            catch
            {
                // A missing or non-numeric USER_ID also lands here.
                return View();
            }
        }
    }
}
