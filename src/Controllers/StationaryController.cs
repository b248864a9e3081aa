/*
 * Stationery stock screens behind UserSessionExpireFilter: main stock, received serial ranges,
 * stock issued to routes, and cancelling slips within an issue. GET actions load data through a
 * new StationaryBO and hand it to a view. POST actions parse numeric form fields, call the
 * matching StationaryBO method, and then redirect or re-render. A boolean returned by the BO
 * decides the message shown after adding stock or issuing it.
 */
using BusinessEntities.EntityBO;
using DATAMODEL;
using System;
using System.Data.Entity.Validation;



using System.Web;
using System.Web.Mvc;
using TelnoMex.ActionFilter;

namespace dalviDor.Controllers
{
    [UserSessionExpireFilter]
    public class StationaryController : Controller
    {
        //
        // GET: /Stationary/
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Main_Stock()
        {
            StationaryBO bo = new StationaryBO();
            return View(bo.getMainStock());
        }
        /// <summary>
        /// Main_ST_ID defaults to 0 when the request omits it, and that value goes straight to
        /// GetmainStockByID.
        /// </summary>
        public ActionResult AddnewMainStock(int Main_ST_ID=0)
        {
            StationaryBO bo = new StationaryBO();
            return View( bo.GetmainStockByID(Main_ST_ID));
        }
        
        [HttpPost]
        public ActionResult AddnewMainStock(FormCollection form)
        {
            // Only the stationery ID and end serial are posted; int.Parse throws if either is
            // missing or not a number.
            int _id = int.Parse(form["Stationary_ID"]);
            int _endSerial = int.Parse(form["End_Serial"]);
            StationaryBO bo = new StationaryBO();
            bo.AddnewMainStock(_id, _endSerial);
            return RedirectToAction("Main_Stock");
        }
        public ActionResult AddnewStock() 
        {
            return View();
        }
        [HttpPost]
        public ActionResult AddnewStock(FormCollection collection)
        {
            int _id = int.Parse(collection["Stationary_ID"]);
            int _start_Serial=int.Parse(collection["start_serial"]);
            int _end_serial = int.Parse(collection["End_serial"]);
           
            StationaryBO bo = new StationaryBO();
            // Both outcomes return the same AddnewStock view, with ViewBag.Msg reporting whether
            // the BO accepted the start and end serial range.
            if(bo.AddnewStock(_start_Serial,_end_serial,_id))
                ViewBag.Msg = "Successfully Added";
            else
                ViewBag.Msg = "Try again with correct Serial";
             return View();
        }
        public ActionResult Issue_Stock()
        {
            StationaryBO bo = new StationaryBO();
            return View(bo.getISSueStock());
        }
        public ActionResult AddIssueStock()
        {
           
            return View();
        }
        public ActionResult IssueStationaryDetail(int Issue_St_id)
        {
            StationaryBO bo = new StationaryBO();
            // Used and cancelled slips for the issue travel in ViewBag, while the issue record
            // itself is the model.
            ViewBag.UsedSlips=bo.GetAllUsedSlipdsByISSueID(Issue_St_id);
            ViewBag.CancelSlips = bo.GetAllCancelSlipByIssueStkID(Issue_St_id);
            return View(bo.getStationaryByID(Issue_St_id));
        }
        [HttpPost]
        public ActionResult AddIssueStock(FormCollection collection)
        {
            
            int _routeID = int.Parse(collection["RouteID"]);
            int issue_type= int.Parse(collection["st_type_ID"]);
            // Only the end serial is posted here, parsed as long, unlike the int serials in
            // AddnewStock.
            long end_serial = long.Parse(collection["Issue_End_Serial"]);
            StationaryBO bo = new StationaryBO();

            if (bo.AddIssueStockByStockID(issue_type, end_serial,_routeID))
                return RedirectToAction("Issue_Stock");
            // On failure the main stock list is shown rather than the issue form, with
            // ViewBag.not_issue as the message.
            ViewBag.not_issue = "Serial can Not Issue";
            return View("Main_Stock", bo.getMainStock());
        }

        /// <summary>
        /// Loads the same data as IssueStationaryDetail, for the cancellation view.
        /// </summary>
        public ActionResult CancelSlip(int Issue_St_id)
        {
            StationaryBO bo = new StationaryBO();
            ViewBag.UsedSlips = bo.GetAllUsedSlipdsByISSueID(Issue_St_id);
            ViewBag.CancelSlips = bo.GetAllCancelSlipByIssueStkID(Issue_St_id);
            return View(bo.getStationaryByID(Issue_St_id));
        }
        [HttpPost]
        public ActionResult CancelSlip(FormCollection form)
        {
            StationaryBO bo = new StationaryBO();
            // MVC joins repeated fields with commas, so several checked Cancel_slip inputs arrive
            // as one string; "101,102" becomes two unparsed strings passed to CancelSlips.
            string[] _slips = form["Cancel_slip"].Split(',');
            int Issue_ID = int.Parse(form["Issue_st_ID"]);
            bo.CancelSlips(_slips,Issue_ID);
            // Redirects to the GET CancelSlip with the same issue ID so the page reloads its used
            // and cancelled lists.
            return RedirectToAction("CancelSlip",new {Issue_st_id=Issue_ID});
        }
    }
}
