/*
 * An MVC controller that serves ledger and report screens and is guarded by a session-expiry
 * filter on the class. The GET actions return empty views. The POST actions read dates, an id and
 * sometimes a weight flag from the posted form. They then call the business objects for report or
 * ledger rows, put short date strings and other echoed form values into ViewBag, and return a
 * partial view. A missing or unparsable form field throws before any data is fetched.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BusinessEntities.EntityBO;
using DATAMODEL.CUSTOM_MODEL;
using DATAMODEL;
using TelnoMex.ActionFilter;

namespace dalviDor.Controllers
{
    [UserSessionExpireFilter]
    public class LedgerController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult vendorWiseFullLedger()
        {
            return View();
        }

        [HttpPost]
        public PartialViewResult vendorWiseFullLedger(FormCollection form)
        {
            // ReportsBO supplies the report rows, and VendorBO is used only to look up the branch
            // heading shown with them.
            ReportsBO REpt = new ReportsBO();
            VendorBO VEnd = new VendorBO();
            // DateTime.Parse uses the server's current culture, so the same posted text can read
            // as day-first or month-first depending on that culture.
            DateTime startDate = DateTime.Parse(form["Start_date"]);
            DateTime endDate = DateTime.Parse(form["End_date"]);

            // The one branch id drives both the report query and the branch lookup, so the two
            // always describe the same branch.
            int VBranchid = int.Parse(form["V_Branch_ID"]);

            List<VENDOR_ROUTE_ENTRY> Venrep = REpt.GetVendorReports(VBranchid, startDate, endDate);

            ViewBag.VB = VEnd.GetVendorBranchByID(VBranchid);

            // ToShortDateString drops the time part and formats by culture; for example,
            // 2024-03-05 may render as "3/5/2024".
            ViewBag.S_date = startDate.ToShortDateString();
            ViewBag.E_date = endDate.ToShortDateString();

            return PartialView("_vendorWiseLedger", Venrep);
        }

        public ActionResult RouteWiseFullLedger()
        {
            return PartialView();
        }

        [HttpPost]
        public PartialViewResult RouteWiseFullLedger(FormCollection form)
        {
            ReportsBO RouteReport = new ReportsBO();
            DateTime startDate = DateTime.Parse(form["Start_date"]);
            DateTime endDate = DateTime.Parse(form["End_date"]);

            int Routeid = int.Parse(form["Route_ID"]);

            List<ROUTE_ENTREES> Rotrep = RouteReport.GetRouteReports(Routeid, startDate, endDate);

            ViewBag.S_date = startDate.ToShortDateString();
            ViewBag.E_date = endDate.ToShortDateString();

            return PartialView("_routeWiseLedger", Rotrep);
        }



        public ActionResult vendorWiseLedger(bool Weight)
        {
            // bool.ToString yields "True" or "False". bool.Parse, used by the POST actions, reads
            // either string back regardless of case.
            ViewBag.Weight = Weight.ToString();
            return View();
        }


        public ActionResult
            RouteWiseLedger(bool Weight)
        {
            ViewBag.Weight = Weight.ToString();
            return View();
        }

        [HttpPost]
        public PartialViewResult RouteLedger(FormCollection form)
        {
            Ledger ledger = new Ledger();
            ViewBag.MonthName = form["MonthName"];
            ViewBag.year = form["YearName"];
            // bool.Parse accepts only "true" or "false", ignoring case and surrounding whitespace;
            // a checkbox value such as "on" throws.
            bool Weight = bool.Parse(form["ISWithWeight"]);
            DateTime startDate = DateTime.Parse(form["Start_date"]);
            DateTime endDate = DateTime.Parse(form["End_date"]);

            int Routeid = int.Parse(form["Route_ID"]);

            List<VLedgerCM> route = ledger.GetRouteLedgersByID(Routeid, startDate, endDate);

            ViewBag.S_date = startDate.ToShortDateString();
            ViewBag.E_date = endDate.ToShortDateString();
            ViewBag.phone = form["phone"];

            // Both partial views receive the same list; the flag only changes which template
            // renders it.
            if (Weight)
                return PartialView("RouteLedgerSlipsWithWeight", route);

            return PartialView("RouteLedgerSlipsWithoutWeight", route);
        }

        [HttpPost]
        public PartialViewResult vendorLedger(FormCollection form)
        {
            Ledger ledger = new Ledger();
            ViewBag.MonthName = form["MonthName"];
            ViewBag.year = form["YearName"];

            bool Weight = bool.Parse(form["ISWithWeight"]);

            DateTime startDate = DateTime.Parse(form["Start_date"]);
            DateTime endDate = DateTime.Parse(form["End_date"]);

            int Vid = int.Parse(form["V_Branch_ID"]);

            // Unlike the route ledger, this returns a single VLedgerCM for the branch rather than
            // a list.
            VLedgerCM Vendor = ledger.GetVendorLedgerByID(Vid, startDate, endDate);

            ViewBag.S_date = startDate.ToShortDateString();
            ViewBag.E_date = endDate.ToShortDateString();
            ViewBag.phone = form["phone"];
            if (Weight)
                return PartialView("vendorLedgerWithWeight", Vendor);

            return PartialView("vendorLedgerWithoutWeight", Vendor);
        }
    }
}
