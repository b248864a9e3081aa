/*
 * Runs ReportsController's reports on LedgerData's set for 5–6 March. In the cheque reports, route
 * id -1 covers every route.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using dalviDor.Controllers;
using DATAMODEL;
using Xunit;

namespace dalviDor.Tests
{
    public class ReportsTests : LedgerData
    {
        ReportsController rc = new ReportsController();

        [Fact]
        public void RouteAndVendorReports()
        {
            // The entries of 5 and 6 March are counted; the 9 March one falls outside the period.
            Assert.Equal(2, M<List<ROUTE_ENTREES>>(rc.RouteReport(Period("Route_ID", A.ROUTE_ID))).Count);
            Assert.Equal(2, M<List<VENDOR_ROUTE_ENTRY>>(rc.VendorReport(Period("V_Branch_ID", Ali.VENDOR_BRANCH_ID))).Count);
        }

        [Fact]
        public void LeavesAndCapitalListBranches()
        {
            Assert.Equal(new[] { "Ali", "Bilal" }, M<List<VENDOR_BRANCH>>(rc.LeavesReport(Period("Route_ID", A.ROUTE_ID))).Select(b => b.VBNAME));
            Assert.Equal(2, M<ROUTE>(rc.RouteWiseCapital(Period("Route_ID", A.ROUTE_ID))).VENDOR_BRANCH.Count);
        }

        [Fact]
        public void ChequeReportsForAllRoutesAndOne()
        {
            // Runs a report for a route and joins its cheque numbers in the order returned.
            Func<Func<FormCollection, ActionResult>, int, string> nos = (act, rt) =>
                string.Join(",", M<List<BANK_RECORDS>>(act(Period("Route_ID", rt))).Select(c => c.CHEQUE_NO));
            // Across all routes, Carl's cheque due today comes before Ali's due in 9 days. Ali's
            // past-dated cheque is not due.
            Assert.Equal("today,due", nos(rc.ReportDuecheques, -1));
            Assert.Equal("due", nos(rc.ReportDuecheques, A.ROUTE_ID));
            Assert.Equal("paid", nos(rc.ReportPaidcheques, A.ROUTE_ID));
            // Statuses 2 and 3 select the cancelled and replaced cheques.
            Assert.Equal("cancel", nos(rc.ReportCancelcheques, -1));
            Assert.Equal("replace", nos(rc.ReportReplacecheques, A.ROUTE_ID));
        }

        [Fact]
        public void BankReportListsItsMovements()
        {
            // Three rows go to bank 2, one per type, and X goes to bank 3. Sorting makes the check
            // ignore the report's order.
            foreach (string t in "OB NB TA X".Split())
            {
                db.BANK_TO_BANK_TRANSCT.Add(new BANK_TO_BANK_TRANSCT { TRANSCT_TYPE = t, BANKID_TO = t == "X" ? 3 : 2 });
            }
            db.SaveChanges();
            Assert.Equal("NB,OB,TA", string.Join(",", M<List<BANK_TO_BANK_TRANSCT>>(rc.BankTransactReport(Form("Bank_ID", "2"))).Select(x => x.TRANSCT_TYPE).OrderBy(x => x)));
        }
    }
}
