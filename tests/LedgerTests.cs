/*
 * LedgerData seeds one data set for the ledger and report tests. It holds cheques in every status
 * with cash dates counted from today, three March 2024 route entries, and a Period helper that
 * asks for 5–6 March. LedgerTests checks LedgerController's vendor, route and full ledgers against
 * that set.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using dalviDor.Controllers;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;
using Xunit;

namespace dalviDor.Tests
{
    // Route A: Ali (1000 cash, cheques 2000 due, 300 paid), Bilal; B: Carl.
    public abstract class LedgerData : TestBase
    {
        protected ROUTE A;
        protected VENDOR_BRANCH Ali, Bilal;

        protected LedgerData()
        {
            // A is assigned inside the initializer, so Bilal gets the same route object.
            Ali = new VENDOR_BRANCH { VBNAME = "Ali", ROUTE = A = new ROUTE { ROUTE_NAME = "A" } };
            Bilal = new VENDOR_BRANCH { VBNAME = "Bilal", ROUTE = A };
            db.PYMENTs.Add(new PYMENT { VENDOR_BRANCH = Ali, ADVANCE_AMOUNT = 1000 });
            // This inactive payment of 70 must stay out of the advance.
            db.PYMENTs.Add(new PYMENT { VENDOR_BRANCH = Ali, ADVANCE_AMOUNT = 70, IS_ACTIVE = false });
            // Ali's two status-1 cheques differ only by cash date: one is 9 days ahead and one is
            // a day past. Bilal's cheques are cancelled and replaced. Carl's is on route B and
            // dated today.
            Cheque(Ali, "due", 1, 9);
            Cheque(Ali, "paid", 1, -1);
            Cheque(Bilal, "cancel", 2, 0);
            Cheque(Bilal, "replace", 3, 0);
            Cheque(new VENDOR_BRANCH { VBNAME = "Carl", ROUTE = new ROUTE { ROUTE_NAME = "B" } }, "today", 1, 0);
            // Day of March; Ali's slip, weight (rate 50); Bilal's (rate 40).
            foreach (string d in "5 101 10 102 20|6 103 12 -1 0|9 104 5 105 1".Split('|'))
            {
                // For example, "5 101 10 102 20" makes a 5 March entry with Ali's slip 101 at
                // weight 10 and Bilal's slip 102 at weight 20.
                double[] v = Array.ConvertAll(d.Split(), double.Parse);
                ROUTE_ENTREES r = new ROUTE_ENTREES { ROUTE = A, ENTRY_DATE = new DateTime(2024, 3, (int)v[0]) };
                db.VENDOR_ROUTE_ENTRY.Add(new VENDOR_ROUTE_ENTRY { ROUTE_ENTREES = r, VENDOR_BRANCH = Ali, SLIP_NO = (long)v[1], V_WEIGHT = v[2], RATE = 50, IS_VERIFY = true });
                db.VENDOR_ROUTE_ENTRY.Add(new VENDOR_ROUTE_ENTRY { ROUTE_ENTREES = r, VENDOR_BRANCH = Bilal, SLIP_NO = (long)v[3], V_WEIGHT = v[4], RATE = 40, IS_VERIFY = true });
            }
            db.SaveChanges();
        }

        void Cheque(VENDOR_BRANCH vb, string no, int status, int days)
        {
            // Only "due" is 2000; every other cheque is 300, so Ali's cheques total 2300.
            db.BANK_RECORDS.Add(new BANK_RECORDS { VENDOR_BRANCH = vb, CHEQUE_NO = no, STATUS = status, CASH_DATE = DateTime.Today.AddDays(days), AMOUNT = no == "due" ? 2000 : 300 });
        }

        protected static FormCollection Period(string key, int id, bool weight = true)
        {
            return Form("Start_date", "2024-03-05", "End_date", "2024-03-06", "new_Rate", "2", "ISWithWeight", weight.ToString(), key, id.ToString());
        }

        /// <summary>
        /// ViewResultBase covers both full and partial view results.
        /// </summary>
        protected static T M<T>(ActionResult r)
        {
            return (T)((ViewResultBase)r).Model;
        }
    }

    public class LedgerTests : LedgerData
    {
        LedgerController lc = new LedgerController();

        [Fact]
        public void VendorLedgerWithAndWithoutWeight()
        {
            foreach (bool w in new[] { true, false })
            {
                PartialViewResult r = lc.vendorLedger(Period("V_Branch_ID", Ali.VENDOR_BRANCH_ID, w));
                Assert.Equal("vendorLedgerWith" + (w ? "" : "out") + "Weight", r.ViewName);
                // Ali over 5–6 March has 2 entries, weight 10 + 12 = 22 and amount 22 × 50 = 1100.
                // His balance is 1000 + 2300 less all his weight, 27 × 50, so entries outside the
                // period count too.
                VLedgerCM l = (VLedgerCM)r.Model;
                Assert.Equal(new object[] { 2, 22.0, 1100.0, 1000m, 2300m, 3300m - 27 * 50 }, new object[] { l.Entries.Count, l.TotalWeight, l.Amount, l.Advance, l.Cheques, l.Balance });
            }
        }

        [Fact]
        public void RouteLedgerHasABlockPerBranch()
        {
            List<VLedgerCM> l = M<List<VLedgerCM>>(lc.RouteLedger(Period("Route_ID", A.ROUTE_ID, false)));
            Assert.Equal(new[] { "Ali", "Bilal" }, l.ConvertAll(x => x.Branch.VBNAME));
            // Bilal has no payment and no status-1 cheque, so his balance is minus 21 × 40 = 840.
            Assert.Equal(-840, l[1].Balance);
        }

        [Fact]
        public void FullLedgersListRows()
        {
            // Bilal's rows in the period include his zero-weight slip on 6 March.
            Assert.Equal(2, M<List<VENDOR_ROUTE_ENTRY>>(lc.vendorWiseFullLedger(Period("V_Branch_ID", Bilal.VENDOR_BRANCH_ID))).Count);
            Assert.Equal(2, M<List<ROUTE_ENTREES>>(lc.RouteWiseFullLedger(Period("Route_ID", A.ROUTE_ID))).Count);
        }
    }
}
