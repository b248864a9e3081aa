using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BusinessEntities.EntityBO;
using BusinessEntities.EnumClasses;
using DATAMODEL;

using System.Web.UI.HtmlControls;
using TelnoMex.ActionFilter;
namespace dalviDor.Controllers
{
     /// <summary>
     /// Every report action needs a user session, checked by this filter before the action runs.
     /// </summary>
     [UserSessionExpireFilter]
    public class ReportsController : Controller
    {
        //
        // GET: /Reports/

        public ActionResult Index()
        {
            return View();
        }
        #region "Route Reports"
     public ActionResult RouteWiseCapital()
{
 return View();
}
        [HttpPost]
        public ActionResult RouteWiseCapital(FormCollection form)
        {
            // Route_ID must parse as an int. Nothing here catches a failure, so bad input fails
            // the request.
            int Route_ID = int.Parse(form["Route_ID"]);
            RouteBO objRoute= new RouteBO();
         return View("_RouteWiseCapitalReports", objRoute.getRouteByID(Route_ID));

        }
    
     public ActionResult RouteReport()
      {
          return View();
      }
      [HttpPost]
      public ActionResult RouteReport(FormCollection form)
      {
          ReportsBO _objreport = new ReportsBO();
          RouteBO objRoute = new RouteBO();
          this.ViewBag.MonthName = form["MonthName"];
          this.ViewBag.year = form["YearName"];
         
          // new_Rate only reaches the view. double.Parse follows the server culture, so "1.5" and
          // "1,5" are read differently across cultures.
          this.ViewBag.new_Rate = double.Parse(form["new_Rate"]);
          DateTime Start_date = DateTime.Parse(form["Start_date"]);
          DateTime End_date = DateTime.Parse(form["End_date"]);
          int Route_ID = int.Parse(form["Route_ID"]);

          List<ROUTE_ENTREES> objlist = _objreport.GetRouteReports(Route_ID, Start_date, End_date);
          this.ViewBag.S_date = Start_date.ToShortDateString();
          this.ViewBag.E_date = End_date.ToShortDateString();
          this.ViewBag.rt = objRoute.getRouteNameByID(Route_ID);
   
          return PartialView("_routereport", objlist);

      }
        #endregion

        #region "Vendor Reports"

        public ActionResult VendorReport()
        {
            return View();
        }
        [HttpPost]
        public ActionResult VendorReport(FormCollection form)
        {
            ReportsBO _objreport = new ReportsBO();
            VendorBO objvendor = new VendorBO();
            Ledger objledger = new Ledger();
            this.ViewBag.MonthName = form["MonthName"];
            this.ViewBag.year = form["YearName"];           
            DateTime Start_date = DateTime.Parse(form["Start_date"]);
            DateTime End_date = DateTime.Parse(form["End_date"]);
            int V_Branch_ID = int.Parse(form["V_Branch_ID"]);
            // The vendor ledger for the same branch and range goes alongside the row list, so the
            // view gets both.
            this.ViewBag.v_ledger = objledger.GetVendorLedgerByID(V_Branch_ID, Start_date, End_date);

            List<VENDOR_ROUTE_ENTRY> objlist = _objreport.GetVendorReports(V_Branch_ID, Start_date, End_date);
            this.ViewBag.vb = objvendor.GetVendorBranchByID(V_Branch_ID);
          
            this.ViewBag.S_date = Start_date.ToShortDateString();
            this.ViewBag.E_date = End_date.ToShortDateString();

            return PartialView("_vendorreport", objlist);
        }

        public ActionResult LeavesReport()
        {
            return View();
        }
        [HttpPost]
        public PartialViewResult LeavesReport(FormCollection form)
        {

            // GetLeavesReport takes only the route. start_date and end_date reach the view as
            // DateTime values, not strings.
            int Route_ID = int.Parse(form["Route_ID"]);
            this.ViewBag.sdate = DateTime.Parse(form["start_date"]);
            this.ViewBag.edate = DateTime.Parse(form["end_date"]);
            ReportsBO _objReports = new ReportsBO();
            return PartialView("_GetLeavesReport", _objReports.GetLeavesReport(Route_ID));
        }
        [HttpPost]
        public ActionResult DetailLeaves(int id, FormCollection form)
        {
            VendorBO vobj = new VendorBO();
            // This form posts s_date and e_date, not the start_date and end_date names used in
            // LeavesReport.
            this.ViewBag.sdate = DateTime.Parse(form["s_date"]);
            this.ViewBag.edate = DateTime.Parse(form["e_date"]);
            return View(vobj.GetVendorBranchByID(id));
        }
        public ActionResult BankToBankTransactReport()
        {
            return View();
        }
        [HttpPost]
        public PartialViewResult BankTransactReport(FormCollection form)
        {
            int bankid = int.Parse(form["Bank_ID"]);
            BankBO objbank = new BankBO();
            // The bank id also goes to the view with its transfers.
            this.ViewBag.bankid = bankid;
            return PartialView("_BankTransactReport", objbank.GetAllBankToBankTransact(bankid));
        }

        #endregion
        #region "Cheque Reports"

        public ActionResult ReportCancelcheques()
        {
            // The GET shows every route. -1 is the all-routes value, the same one the POST below
            // tests for.
            ReportsBO objBookChequebo = new ReportsBO();
            this.ViewBag.RouteName = "All Routes";
            return View(objBookChequebo.getCancelcheques(-1));
        }

        [HttpPost]
        public ActionResult ReportCancelcheques(FormCollection form)
        {
            int RouteID = int.Parse(form["Route_ID"]);
            RouteBO objRouteBO = new RouteBO();

            // -1 from the route list means all routes and has no name to look up. Any other id is
            // looked up by name.
            if (RouteID != -1)
            {
                this.ViewBag.RouteName = objRouteBO.getRouteNameByID(RouteID);
            }
            else
            {
                this.ViewBag.RouteName = "All Routes";
            }
        
            ReportsBO objBookChequebo = new ReportsBO();
            return View(objBookChequebo.getCancelcheques(RouteID));
        }
        public ActionResult ReportDuecheques()
        {
            // Same pattern as the cancelled cheques report: the GET passes -1 for all routes.
            ReportsBO objBookChequebo = new ReportsBO();
            this.ViewBag.RouteName = "All Routes";
            return View(objBookChequebo.getDuecheques(-1));
        }

        [HttpPost]
        public ActionResult ReportDuecheques(FormCollection form)
        {
            int RouteID = int.Parse(form["Route_ID"]);
            RouteBO objRouteBO = new RouteBO();

            if (RouteID != -1)
            {
                this.ViewBag.RouteName = objRouteBO.getRouteNameByID(RouteID);
            }
            else
            {
                this.ViewBag.RouteName = "All Routes";
            }
    
            ReportsBO objBookChequebo = new ReportsBO();
            return View(objBookChequebo.getDuecheques(RouteID));
        }
        public ActionResult ReportPaidcheques()
        {
            ReportsBO objBookChequebo = new ReportsBO();
            this.ViewBag.RouteName = "All Routes";
            return View(objBookChequebo.getPaidcheques(-1));
        }
        [HttpPost]
        public ActionResult ReportPaidcheques(FormCollection form)
        {
            int RouteID = int.Parse(form["Route_ID"]);
            RouteBO objRouteBO = new RouteBO();

            if (RouteID != -1)
            {
                this.ViewBag.RouteName = objRouteBO.getRouteNameByID(RouteID);
            }
            else
            {
                this.ViewBag.RouteName = "All Routes";
            }
            ReportsBO objBookChequebo = new ReportsBO();
            // Of the cheque reports, only the paid one hands the route id on to its view.
            this.ViewBag.RouteID = RouteID;

            return View(objBookChequebo.getPaidcheques(RouteID));
        }
        public ActionResult ReportReplacecheques()
        {
            // Same pattern again: -1 asks for replaced cheques on every route.
            ReportsBO objBookChequebo = new ReportsBO();
            this.ViewBag.RouteName = "All Routes";
            return View(objBookChequebo.getReplacedcheques(-1));
        }
        [HttpPost]
        public ActionResult ReportReplacecheques(FormCollection form)
        {
            int RouteID = int.Parse(form["Route_ID"]);
            RouteBO objRouteBO = new RouteBO();

            if (RouteID != -1)
            {
                this.ViewBag.RouteName = objRouteBO.getRouteNameByID(RouteID);
            }
            else
            {
                this.ViewBag.RouteName = "All Routes";
            }
            ReportsBO objBookChequebo = new ReportsBO();
            return View(objBookChequebo.getReplacedcheques(RouteID));
        }
     #endregion
    }
}
