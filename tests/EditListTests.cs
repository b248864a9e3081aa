/*
 * Checks how EditListController corrects, approves and re-rates route entries, using data from
 * RoutesTests' Seed and Enter helpers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using dalviDor.Controllers;
using DATAMODEL;
using Xunit;

namespace dalviDor.Tests
{
    public class EditListTests : TestBase
    {
        public static List<ROUTE_ENTREES> Entries(ActionResult r)
        {
            return (List<ROUTE_ENTREES>)((ViewResult)r).Model;
        }

        [Fact]
        public void AdminCorrectsWeightsAndOksTheEntry()
        {
            RoutesTests.Enter(RoutesTests.Seed(db), "1,2,-1");
            EditListController c = new EditListController();
            // Both calls set the machine weight to 70. The branch weights 45, 25 and 0 go to
            // branches 1, 2 and 3 in order.
            c.EditRouteEntry(Form("RouteEntryID", "1", "Machine_w", "70"));
            c.EditRouteEntries(Form("RouteEntryID", "1", "machine_weight", "70", "R_ENTRY_V_BRANCH_ID", "1,2,3", "V_Weight", "45,25,0"));
            List<VENDOR_ROUTE_ENTRY> rows = (List<VENDOR_ROUTE_ENTRY>)((ViewResult)c.DetailRouteEntry(1)).Model;
            Assert.Equal(45, rows[0].V_WEIGHT);
            Assert.Equal(70, rows[0].ROUTE_ENTREES.Machine_W);
            Assert.Equal(70, rows[0].ROUTE_ENTREES.TOTAL_W);

            // Approving the entry moves it off the unverified Index list onto the verified one,
            // with its three branch rows.
            c.OkVendorEntries(1);
            Assert.Empty(Entries(c.Index()));
            Assert.Single(Entries(c.IndexOfOKEntries()));
            Assert.Equal(3, ((List<VENDOR_ROUTE_ENTRY>)((ViewResult)c.DetailVerifiedRouteEntry(1)).Model).Count);
        }

        [Fact]
        public void RatesChangeOnlyWithinThePeriod()
        {
            ST_ISSUE_STOCK s = RoutesTests.Seed(db);
            RoutesTests.Enter(s, "1,2,-1", "2024-03-10");
            RoutesTests.Enter(s, "3,4,-1", "2024-04-10");
            EditListController c = new EditListController();
            // Branch 1's rate changes for 1–10 March with the end date included, so its 10 March
            // row becomes 20 and the reply is HTML.
            Assert.StartsWith("<strong", ((ContentResult)c.ChangeVendorRate(Form("V_Branch_ID", "1", "new_Rate", "20", "start_date", "2024-03-01", "end_date", "2024-03-10"))).Content);
            // The route change starts on 10 April with the start included, so it sets all three
            // April rows to 30.3; the other March rows keep their rates.
            c.ChangeRouteVendorRate(Form("Route_ID", "1", "new_Rate", "30.3", "start_date", "2024-04-10", "end_date", "2024-04-30"));
            Assert.Equal(new double?[] { 20, 12, 13, 30.3, 30.3, 30.3 }, Db().VENDOR_ROUTE_ENTRY.OrderBy(x => x.R_ENTRY_V_BRANCH_ID).ToList().Select(x => x.RATE));
            // A start date after the end date is refused with this message.
            Assert.Equal("Sorry some thing Going Wrong Rate not change Successfully...!",
                ((ContentResult)c.ChangeRouteVendorRate(Form("Route_ID", "1", "new_Rate", "40", "start_date", "2024-04-30", "end_date", "2024-04-01"))).Content);
        }
    }
}
