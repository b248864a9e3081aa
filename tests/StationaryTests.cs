/*
 * Drives StationaryController and StationaryBO through the life of slip serials: a main stock
 * range, issues cut from it to routes in turn, cancelled slips, and the point where an issue
 * counts as finished. AddStock and Route are shared setup, and every test begins with a main stock
 * of 1-500 for stationary type 1.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using BusinessEntities.DropDownBO;
using BusinessEntities.EntityBO;
using dalviDor.Content;
using dalviDor.Controllers;
using DATAMODEL;
using Xunit;

namespace dalviDor.Tests
{
    public class StationaryTests : TestBase
    {
        /// <summary>
        /// xUnit builds a new test class for each test, so this controller is shared only by the
        /// calls within one test.
        /// </summary>
        StationaryController c = new StationaryController();

        int Route(string name)
        {
            ROUTE r = db.ROUTEs.Add(new ROUTE { ROUTE_NAME = name });
            db.SaveChanges();
            return r.ROUTE_ID;
        }

        string AddStock(string start, string end)
        {
            // Returns the message the stock form shows after posting a serial range for stationary
            // type 1.
            return ((ViewResult)c.AddnewStock(Form("Stationary_ID", "1", "start_serial", start, "End_serial", end))).ViewBag.Msg;
        }

        [Fact]
        public void MainStockIsAddedOverlapRefusedAndExtended()
        {
            Assert.Equal("Successfully Added", AddStock("1", "500"));
            // The range 400-600 overlaps the stored 1-500, and 900-850 ends before it starts, so
            // both are refused.
            Assert.Equal("Try again with correct Serial", AddStock("400", "600"));
            Assert.Equal("Try again with correct Serial", AddStock("900", "850"));
            MAIN_STOCK m = ((List<MAIN_STOCK>)((ViewResult)c.Main_Stock()).Model).Single();
            // Here the Stationary_ID field carries the main stock id, and only the end serial
            // moves, from 500 to 800.
            c.AddnewMainStock(Form("Stationary_ID", m.MAIN_ST_ID.ToString(), "End_Serial", "800"));
            Assert.Equal(800, Db().MAIN_STOCK.Find(m.MAIN_ST_ID).END_SERIAL);
        }

        [Fact]
        public void SlipsAreIssuedInTurnToRoutes()
        {
            AddStock("1", "500");
            int a = Route("A"), b = Route("B");
            Assert.IsType<RedirectToRouteResult>(c.AddIssueStock(Form("RouteID", a.ToString(), "st_type_ID", "1", "Issue_End_Serial", "100")));
            // Each issue starts right after the previous one: A takes 1-100, so B's end of 150
            // gives 101-150.
            c.AddIssueStock(Form("RouteID", b.ToString(), "st_type_ID", "1", "Issue_End_Serial", "150"));
            List<ST_ISSUE_STOCK> issues = (List<ST_ISSUE_STOCK>)((ViewResult)c.Issue_Stock()).Model;
            Assert.Equal(new[] { "A 1-100", "B 101-150" }, issues.Select(x => x.ROUTE.ROUTE_NAME + " " + x.START_ISSUE_SERIAL + "-" + x.END_ISSUE_SERIAL));
            // An end of 900 lies past the main stock's end of 500, and 150 is already issued; each
            // is refused on the Main_Stock view and adds no issue.
            foreach (string end in new[] { "900", "150" })
            {
                ViewResult v = (ViewResult)c.AddIssueStock(Form("RouteID", a.ToString(), "st_type_ID", "1", "Issue_End_Serial", end));
                Assert.Equal("Main_Stock", v.ViewName);
                Assert.Equal("Serial can Not Issue", v.ViewBag.not_issue);
            }
            Assert.Equal(2, Db().ST_ISSUE_STOCK.Count());
        }

        [Fact]
        public void CancelledSlipsAreListedAndRefusedOnTheRoute()
        {
            AddStock("1", "500");
            int a = Route("A");
            new StationaryBO().AddIssueStockByStockID(1, 100, a);
            // The space and the trailing comma are dropped, and slips 5 and 6 are cancelled on
            // issue 1.
            c.CancelSlip(Form("Cancel_slip", "5, 6,", "Issue_st_ID", "1"));
            ViewResult v = (ViewResult)c.CancelSlip(1);
            Assert.Equal(new long[] { 5, 6 }, ((List<CANCEL_SLIP>)v.ViewBag.CancelSlips).Select(x => x.CANCEL_NO));
            object data = ((JsonResult)new RoutesController().CheckSlipsValidation("5", "0", a.ToString(), "1", "-1")).Data;
            // A cancelled slip counts as existing for its route, the same answer a used slip
            // gives.
            Assert.Equal(true, data.GetType().GetProperty("isExist").GetValue(data));
        }

        [Fact]
        public void IssueIsFinishedWhenEverySlipIsUsedOrCancelled()
        {
            AddStock("1", "500");
            int a = Route("A");
            StationaryBO bo = new StationaryBO();
            bo.AddIssueStockByStockID(1, 3, a);
            // Slip 1 of the issue 1-3 is marked used by a vendor row.
            db.VENDOR_ROUTE_ENTRY.Add(new VENDOR_ROUTE_ENTRY { ISSUE_ST_ID = 1, SLIP_NO = 1 });
            db.SaveChanges();
            // a used slip and a repeated number are not cancelled, so slip 3 is still open
            bo.CancelSlips(new[] { "1", "2", "2", "9" }, 1);
            Assert.Single(new StationaryBO().GetAllIssueStationary(a));
            bo.CancelSlips(new[] { "3" }, 1);
            // With slip 1 used and slips 2 and 3 cancelled, no slip is open and the route has no
            // issue left to list.
            Assert.Empty(new StationaryBO().GetAllIssueStationary(a));
            Assert.Empty(new DropDownBO().getALLDates());
        }
    }
}
