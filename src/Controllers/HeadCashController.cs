/*
 * Lists cash heads and records a cash amount against one of them; the other actions only render
 * their views or redirect to Index. AddNewPymentByHeadID builds a CASH_HEAD from the posted form
 * and saves it. It then re-renders Index with a status message in ViewBag.Msg rather than
 * redirecting.
 */
using DATAMODEL;
using TelnoMex.ActionFilter;
using System;
using System.Web;
using System.Web.Mvc;

namespace dalviDor.Controllers
{
    [UserSessionExpireFilter]
    public class HeadCashController : Controller
    {
        //
        // GET: /HeadCash/
        public ActionResult Index()
        {
            DATAMODEL.CUSTOM_MODEL.CashHeadBO cashHeadBO = new DATAMODEL.CUSTOM_MODEL.CashHeadBO();
            return View(cashHeadBO.getAllCashHeadName());
        }

        //
        // GET: /HeadCash/Details/5

        public ActionResult Details(int id)
        {
            return View();
        }

        //
        // GET: /HeadCash/Create

        public ActionResult Create()
        {
            return View();
        }

        //
        // POST: /HeadCash/AddNewPymentByHeadID

        [HttpPost]
        public ActionResult AddNewPymentByHeadID(FormCollection collection)
        {
            // Created outside the try so the catch can reuse it to reload the list.
            DATAMODEL.CUSTOM_MODEL.CashHeadBO cashHeadBO = new DATAMODEL.CUSTOM_MODEL.CashHeadBO();

            try
            {
                CASH_HEAD cash_HEAD = new CASH_HEAD();
                // amount, Head_Name_ID and entry_Date are parsed in the current culture; a missing
                // or malformed field throws and lands in the catch.
                cash_HEAD.TotalCashAmount = decimal.Parse(collection["amount"]);
                cash_HEAD.NAME_HEAD_ID = int.Parse(collection["Head_Name_ID"]);
                cash_HEAD.Entry_Date = DateTime.Parse(collection["entry_Date"]);
                cashHeadBO.AddNewCashHead(cash_HEAD);
                ViewBag.Msg = "Amount Added Successfully..!";
                return View("Index", cashHeadBO.getAllCashHeadName());
            }
            catch (Exception)
            {
                // Any exception, whether from parsing or from AddNewCashHead, ends here, and the
                // user sees only this message without the cause.
                ViewBag.Msg = "Amount Not Added";
                return View("Index", cashHeadBO.getAllCashHeadName());
            }
        }

        //
        // GET: /HeadCash/Edit/5

        public ActionResult Edit(int id)
        {
            return View();
        }

        //
        // POST: /HeadCash/Edit/5

        [HttpPost]
        public ActionResult Edit(int id, FormCollection collection)
        {
            try
            {
                // Nothing from the form is saved; the post just returns to the list.
                return RedirectToAction("Index");
            }
            catch
            {
                return View();
            }
        }

        //
        // GET: /HeadCash/Delete/5

        public ActionResult Delete(int id)
        {
            return View();
        }

        //
        // POST: /HeadCash/Delete/5

        [HttpPost]
        public ActionResult Delete(int id, FormCollection collection)
        {
            try
            {
                // Like Edit, nothing is deleted; the post only redirects.
                return RedirectToAction("Index");
            }
            catch
            {
                return View();
            }
        }
    }
}
