/*
 * Exercises RoutesController and the slip check it shares with stationary issues, each test on its
 * own fresh database from TestBase. Seed builds route A with three branches, one driver, one
 * vehicle and an issue of slips 1-100. Enter then posts one daily entry against that issue, with a
 * slip and a weight for each branch. The tests cover route listing, the daily entry page, the
 * stored entry and its vendor rows, and the refusal of used slips or of vendor rows the database
 * rejects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using dalviDor.Content;
using dalviDor.Controllers;
using DATAMODEL;
using Xunit;

namespace dalviDor.Tests
{
    public class RoutesTests : TestBase
    {
        // Route A: branches with rates 11, 12, 13, a driver, a vehicle, slips 1-100 issued.
        public static ST_ISSUE_STOCK Seed(db_dalviDorEntities db)
        {
            ROUTE a = db.ROUTEs.Add(new ROUTE { ROUTE_NAME = "A" });
            for (int i = 1; i <= 3; i++)
            {
                db.VENDOR_BRANCH.Add(new VENDOR_BRANCH { VBNAME = "B" + i, ROUTE = a, IS_ACTIVE = true, RATE_FEMAN = 10 + i, CONTRACT_NO = i });
            }
            db.DRIVERs.Add(new DRIVER { DR_NAME = "D" });
            db.VEHICLEs.Add(new VEHICLE { VEHICLE_NO = "V" });
            ST_ISSUE_STOCK s = db.ST_ISSUE_STOCK.Add(new ST_ISSUE_STOCK { ROUTE = a, START_ISSUE_SERIAL = 1, END_ISSUE_SERIAL = 100 });
            // One save gives the route, driver, vehicle and issue id 1 in a fresh database, and
            // the hard-coded "1" ids in Enter and in the tests rely on that.
            db.SaveChanges();
            return s;
        }

        /// <summary>
        /// Posts weights 40, 25 and 0 for branches 1, 2 and 3, taking the slips from the comma list
        /// in the same order.
        /// </summary>
        public static ActionResult Enter(ST_ISSUE_STOCK s, string slips, string date = "2024-03-10")
        {
            return new RoutesController().AddRouteEntries(Form("issueID1", s.ST_ISSUE_STK_ID.ToString(), "issueID2", "-1",
                "slipno", slips, "V_Weight", "40,25,0", "V_BranchID", "1,2,3", "Remarks", ",,",
                "machine_weight", "66", "Vehicle_ID", "1", "Driver_ID", "1", "DateEntry", date));
        }

        [Fact]
        public void AddedRoutesAreListed()
        {
            new RoutesController().AddNewRoute(Form("route_name", "North"));
            new RoutesController().AddNewRoute(Form("route_name", "South"));
            // The blank name adds no route, so only North and South come back.
            new RoutesController().AddNewRoute(Form("route_name", " "));
            List<ROUTE> routes = (List<ROUTE>)((ViewResult)new RoutesController().Index()).Model;
            Assert.Equal(new[] { "North", "South" }, routes.Select(x => x.ROUTE_NAME));
        }

        [Fact]
        public void DailyEntryIsStoredAndListed()
        {
            ST_ISSUE_STOCK s = Seed(db);
            ViewResult page = (ViewResult)new RoutesController().DailyRouteEntry(1, Form("Entry_date", "2024-03-10", "Driver_ID", "1", "Vehicle_ID", "1"));
            Assert.Equal(3, ((List<VENDOR_BRANCH>)page.Model).Count);
            Assert.Equal("Route: A, Driver: D, Vehicle: V, Date: 2024-03-10", page.ViewBag.RouteHead);

            Assert.IsType<RedirectToRouteResult>(Enter(s, "1,2,-1"));
            ROUTE_ENTREES e = Db().ROUTE_ENTREES.Single();
            // The total is 40 + 25 + 0 = 65, the sum of the vendor weights, not the posted machine
            // weight of 66.
            Assert.Equal(65, e.TOTAL_W);
            // Each vendor row copies its branch's rate and contract number and the issue id,
            // including branch 3, whose slip is -1.
            Assert.Equal(new[] { "11 1 1", "12 2 1", "13 3 1" }, e.VENDOR_ROUTE_ENTRY.Select(x => x.RATE + " " + x.CONTRACT_NO + " " + x.ISSUE_ST_ID));
            Assert.Equal(e.ID, EditListTests.Entries(new EditListController().Index()).Single().ID);
        }

        [Fact]
        public void UsedSlipIsRefused()
        {
            ST_ISSUE_STOCK s = Seed(db);
            Enter(s, "1,2,-1");
            // Slip 1 was taken by the first entry, so the whole second entry is refused and
            // nothing more is stored.
            Assert.Equal("Route Entry Cannot Submit Becasue Some of Slip Numbers Already Used.", ((ContentResult)Enter(s, "3,1,-1")).Content);
            Assert.Equal(1, Db().ROUTE_ENTREES.Count());
            foreach (string slip in new[] { "1", "50" })
            {
                object json = ((JsonResult)new RoutesController().CheckSlipsValidation(slip, "c", "1", "1", "-1")).Data;
                // Slip 1 is used and reports true; slip 50 is issued but unused and reports false.
                Assert.Contains("isExist = " + (slip == "1"), json.ToString());
            }

            // Vendor rows the database refuses take their entry with them, and the answer says so.
            db.Database.ExecuteSqlCommand("CREATE TRIGGER refuse BEFORE INSERT ON VENDOR_ROUTE_ENTRY BEGIN SELECT RAISE(ABORT, 'refused'); END");
            // Slips 5 and 6 are unused, so only the trigger's abort stops this entry.
            Assert.IsType<HttpNotFoundResult>(Enter(s, "5,6,-1"));
            Assert.Equal(1, Db().ROUTE_ENTREES.Count());
        }
    }
}
