/*
 * Serves the route-entry review pages. It lists pending and verified route entries and shows one
 * entry's vendor lines under a route header. Its POST actions change machine and vendor weights,
 * mark vendor entries OK, and change vendor or route rates over a date range. Each action builds
 * fresh business objects, so requests share nothing except the user session read through
 * SessionHelper. Weight edits act only when the session's EDIT_OPTION is true, then redirect back
 * to the list or detail page.
 */
using DalviDor.SessionManagement;
using BusinessEntities.EntityBO;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;
using TelnoMex.ActionFilter;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace dalviDor.Controllers
{
    /// <summary>
    /// Runs on every action in the class; the actions that change data also carry
    /// AdminSessionExpireFilter.
    /// </summary>
    [UserSessionExpireFilter]
    public class EditListController : Controller
    {
        //
        // GET: /EditList/

        public ActionResult Index()
        {
            EditListBO objEditListBO = new EditListBO();
            return View(objEditListBO.getAllRouteEntries());
        }

        //
        // GET: /EditList/DetailRouteEntry
        public ActionResult DetailRouteEntry(int RouteEntryID) 
        {
            EditListBO objEditListBO = new EditListBO();

            RouteEntriesBO objRouteEntriesBO = new RouteEntriesBO();
            RouteBO objRouteBO = new RouteBO();

             // The entry's nullable ROUTE_ID, DRIVER_ID and VEHICLE_ID are read with .Value below,
             // so an entry missing any of them throws InvalidOperationException before the view
             // renders.
             ROUTE_ENTREES objRouteEntry = objRouteEntriesBO.GetRouteEntryByID(RouteEntryID);

            this.ViewBag.RouteName = objRouteBO.getRouteNameByID(objRouteEntry.ROUTE_ID.Value);
            // ENTRY_DATE is nullable, so ToString() yields an empty string when it has no value,
            // and otherwise a date text in the current culture's format.
            this.ViewBag.RouteHead = objRouteBO.GetRouteHeaderByID(objRouteEntry.ROUTE_ID.Value, objRouteEntry.DRIVER_ID.Value, objRouteEntry.VEHICLE_ID.Value, objRouteEntry.ENTRY_DATE.ToString());
            return View(objEditListBO.getAllVendorRouteEntries(RouteEntryID));
        }

        //
        // GET: /EditList/IndexOfOKEntries
        public ActionResult IndexOfOKEntries()
        {
            EditListBO objEditListBO = new EditListBO();
            return View(objEditListBO.getAllVerifiedRouteEntries());
        }

        //
        // GET: /EditList/DetailVerifiedRouteEntry
        public ActionResult DetailVerifiedRouteEntry(int RouteEntryID)
        {
            EditListBO objEditListBO = new EditListBO();

            RouteEntriesBO objRouteEntriesBO = new RouteEntriesBO();
            RouteBO objRouteBO = new RouteBO();

            // Same header setup as DetailRouteEntry; only the vendor list below comes from the
            // verified set.
            ROUTE_ENTREES objRouteEntry = objRouteEntriesBO.GetRouteEntryByID(RouteEntryID);

            this.ViewBag.RouteName = objRouteBO.getRouteNameByID(objRouteEntry.ROUTE_ID.Value);
            this.ViewBag.RouteHead = objRouteBO.GetRouteHeaderByID(objRouteEntry.ROUTE_ID.Value, objRouteEntry.DRIVER_ID.Value, objRouteEntry.VEHICLE_ID.Value, objRouteEntry.ENTRY_DATE.ToString());
            return View(objEditListBO.getAllVerifiedVendorRouteEntries(RouteEntryID));
        }

        //
        // POST: /EditList/EditRouteEntry
        [HttpPost]
        [AdminSessionExpireFilter]
        public ActionResult EditRouteEntry(FormCollection form)
        {
            // Without edit permission the post changes nothing and the user still lands on the
            // index with no message; a null EDIT_OPTION throws from .Value.
            if (SessionHelper.UserSession.EDIT_OPTION.Value)
            {
                EditListBO objEditListBO = new EditListBO();
               // double.Parse reads the weight in the server's current culture, so the decimal
               // separator must match it; bad or missing text throws, and nothing here catches it.
               int RouteEntryID =  int.Parse(form["RouteEntryID"]);
               double R_Weight = double.Parse(form["Machine_w"]);

                objEditListBO.EditRouteEntry(R_Weight, RouteEntryID);
            }

            return RedirectToAction("index");
        }

        //
        // GET: /EditList/EditVendorEntry/5
        [AdminSessionExpireFilter]
        public ActionResult EditVendorEntry(int RouteEntryID)
        {
            EditListBO objEditListBO = new EditListBO();
            StationaryBO objStationaryBO = new StationaryBO();
            RouteEntriesBO objRouteEntriesBO = new RouteEntriesBO();
            RouteBO objRouteBO = new RouteBO();

            ROUTE_ENTREES objRouteEntry = objRouteEntriesBO.GetRouteEntryByID(RouteEntryID);

            this.ViewBag.RouteName = objRouteBO.getRouteNameByID(objRouteEntry.ROUTE_ID.Value);
            this.ViewBag.RouteHead = objRouteBO.GetRouteHeaderByID(objRouteEntry.ROUTE_ID.Value, objRouteEntry.DRIVER_ID.Value, objRouteEntry.VEHICLE_ID.Value, objRouteEntry.ENTRY_DATE.ToString());
            // Loads the stationary issue-stock record for the entry's date for the edit view;
            // ENTRY_DATE.Value throws if the date is missing.
            ST_ISSUE_STOCK issue = objStationaryBO.getIssueStockByDate(objRouteEntry.ENTRY_DATE.Value);
            this.ViewBag.issue = issue;

            return View(objEditListBO.getAllVendorRouteEntries(RouteEntryID));
        }

        //
        // POST: /EditList/EditRouteEntries
        [HttpPost]
        [AdminSessionExpireFilter]
        public ActionResult EditRouteEntries(FormCollection form)
        {
            // Parsed before the permission check so the final redirect can return to this entry's
            // detail page whether or not anything was saved.
            int RouteEntryID = int.Parse(form["RouteEntryID"]);
            if (SessionHelper.UserSession.EDIT_OPTION.Value)
            {
             
                 EditListBO objEditListBO =new EditListBO();
                 double R_Machine_Weight = double.Parse(form["machine_weight"]);

                // The two comma-split lists are paired by index: the i-th weight belongs to the
                // i-th vendor-branch ID, so the form must post them in the same order and the ID
                // list must be at least as long as the weight list.
                string[] R_Entry_Vendor_branch = form["R_ENTRY_V_BRANCH_ID"].Split(',');

                string[] strVendorWeightList = form["V_Weight"].Split(',');

                // Example: V_Weight "12.5,7.5" sums to 20, which goes to EditVendorEntry together
                // with the machine weight.
                double vendor_Weight_Total = 0;

                for (int i = 0; i < strVendorWeightList.Length; i++)
                {

                    vendor_Weight_Total = vendor_Weight_Total + double.Parse(strVendorWeightList[i]);

                }




                ROUTE_ENTREES objRE = objEditListBO.EditVendorEntry(vendor_Weight_Total, R_Machine_Weight, RouteEntryID);

                // When EditVendorEntry returns null, the per-vendor weights are left unchanged.
                if (objRE != null)
                {
                    for (int i = 0; i < strVendorWeightList.Length; i++)
                    {
                        double Weinht_kg = double.Parse(strVendorWeightList[i]);
                        int R_Entry_Vendor_branch_IDD = int.Parse(R_Entry_Vendor_branch[i]);
                        objEditListBO.EditAllVendorRouteEntry(R_Entry_Vendor_branch_IDD, Weinht_kg);
                       
                    }
                    
                }

             



            }

            return RedirectToAction("DetailRouteEntry", new { RouteEntryID =RouteEntryID});
        }

        //
        // POST: /EditList/OkVendorEntries
        [HttpPost]
        [AdminSessionExpireFilter]
        [ValidateAntiForgeryToken]
        public ActionResult OkVendorEntries(int RouteEntryID)
        {

            EditListBO objEditListBO = new EditListBO();
            // ValidateAntiForgeryToken has already checked the posted token before this runs;
            // afterwards the user goes back to the pending list.
            objEditListBO.OKVendorEntriesBYRouteEntryID(RouteEntryID);
            return RedirectToAction("Index");
        }
        //
        // GET: /EditList/ChangeVendorRate
       
        public ActionResult ChangeVendorRate()
        {
            return View();
        }
        //
        // POST: /EditList/ChangeVendorRate
        [AdminSessionExpireFilter]
        [HttpPost]
        public ActionResult ChangeVendorRate(FormCollection form)
        {
            EditListBO objEditListBO = new EditListBO();
            // All four fields are required: a missing or malformed value throws from its Parse
            // call before any rate is changed.
            int V_Branch_ID = int.Parse(form["V_Branch_ID"]);
            double new_Rate =double.Parse(form["new_Rate"]);
            DateTime start_date = DateTime.Parse(form["start_date"]);
            DateTime enddate = DateTime.Parse(form["end_date"]);
            // The reply is an HTML fragment rather than a view, with both dates in short-date
            // form; the false branch returns a plain sentence without markup.
            if (objEditListBO.ChangeVendorRate(start_date, enddate, V_Branch_ID, new_Rate))
            {
                return Content("<strong style='color:green'>Rate of Vendor Successfully changed from : " + start_date.ToShortDateString() + " to  " + enddate.ToShortDateString() + " with Rate : " + new_Rate + "</strong>");
            }
            return Content("Sorry some thing Going Wrong Rate not change Successfully...!");
        }

        //
        // GET: /EditList/ChangeRouteVendorRate
        [AdminSessionExpireFilter]
        public ActionResult ChangeRouteVendorRate()
        {
            return View();
        }
        //
        // POST: /EditList/ChangeRouteVendorRate
        [HttpPost]
        [AdminSessionExpireFilter]
        public ActionResult ChangeRouteVendorRate(FormCollection form)
        {
            EditListBO objEditListBO = new EditListBO();
            // Same flow as ChangeVendorRate, keyed by route instead of vendor branch and handed to
            // ChangeRouteRate.
            int Route_ID = int.Parse(form["Route_ID"]);
            double new_Rate = double.Parse(form["new_Rate"]);
            DateTime start_date = DateTime.Parse(form["start_date"]);
            DateTime enddate = DateTime.Parse(form["end_date"]);
            if (objEditListBO.ChangeRouteRate(start_date, enddate, Route_ID, new_Rate))
            {
                return Content("<strong style='color:green'>Rate of Route Vendors Successfully changed from : " + start_date.ToShortDateString() + " to : " + enddate.ToShortDateString() + " with Rate : " + new_Rate + "</strong>");
            }
            return Content("Sorry some thing Going Wrong Rate not change Successfully...!");
        }

    }
}
