/*
 * Drives VendorsController through adding vendors and branches, paying advances by cash, cheque or
 * both, editing, renewing contracts, building option lists and deactivating branches. The
 * constructor seeds route 1 and bank 1, F builds the full vendor form those pages post, and Add
 * posts that form as a new vendor with an optional photo. Checks often read through a fresh
 * context, because several cases expect a failed save to leave nothing behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using dalviDor.Controllers;
using DATAMODEL;
using Xunit;

namespace dalviDor.Tests
{
    public class VendorsTests : TestBase
    {
        /// <summary>
        /// A posted photo of three bytes; each read of InputStream gets a new stream positioned at
        /// its start.
        /// </summary>
        class Photo : HttpPostedFileBase
        {
            public override Stream InputStream => new MemoryStream(new byte[] { 1, 2, 3 });
            public override int ContentLength => 3;
        }

        public VendorsTests()
        {
            // Route 1 and bank 1 must exist, because F posts RouteID and Bank_ID as 1.
            db.ROUTEs.Add(new ROUTE());
            db.BANKS_NAME.Add(new BANKS_NAME());
            db.SaveChanges();
        }

        // As the vendor pages post it; in a fresh database the first vendor and branch get id 1.
        static FormCollection F(string name, string type, string pay, string waste = "0")
        {
            // The cheque number is "C" plus the vendor name, so each vendor's bank record can be
            // told apart.
            return Form("C_Type", type, "pyment_type", pay, "V_Name", name, "Goods_id", "1", "RouteID", "1", "Rate", "10",
                "Monthly_waste", waste, "start_date", "2024-01-01", "end_date", "2025-01-01", "Pyment_Date", "2024-01-02",
                "Advance_pyment", "5000", "cheque_Amnt", "700", "cheque_no", "C" + name, "cash_date", "2024-02-01", "Bank_ID", "1",
                "ContaractDate", "2024-01-01", "Contract_date", "2025-01-01");
        }

        static ActionResult Add(string name, string type, string pay, HttpPostedFileBase file = null, string waste = "0")
            => new VendorsController().AddNewVendor(F(name, type, pay, waste), file);

        [Fact]
        public void NewVendorsAreListed()
        {
            // An empty waste field ends up stored as 0, as the check on Zeta below shows.
            Add("Zeta", "3", "1", null, "");
            Assert.Equal("PrintVendorContract1", ((RedirectToRouteResult)Add("Alpha", "1", "1", new Photo())).RouteValues["action"]);
            var list = (List<VENDOR_BRANCH>)((ViewResult)new VendorsController().Index()).Model;
            // Alpha is listed first although it was added second.
            Assert.Equal(new[] { "Alpha", "Zeta" }, list.Select(b => b.VBNAME));
            Assert.Equal(0, list[1].MONTHLY_WASTE);
            // The two vendors leave a single payment row, which holds the 5000 advance.
            Assert.Equal(5000m, db.PYMENTs.Single().ADVANCE_AMOUNT);
            Assert.Equal(new byte[] { 1, 2, 3 }, ((FileContentResult)new VendorsController().getImage(list[0].VENDOR_ID.Value)).FileContents);
            // Zeta was added with no photo, so its image is not found.
            Assert.IsType<HttpNotFoundResult>(new VendorsController().getImage(list[1].VENDOR_ID.Value));
        }

        [Fact]
        public void ChequeAndBothAdvances()
        {
            Add("Chq", "1", "2");
            Add("Both", "1", "3");
            // Payment type 2 records the cheque against bank 1 with the posted cash date.
            Assert.Equal(new DateTime(2024, 2, 1), db.BANK_RECORDS.Single(b => b.CHEQUE_NO == "CChq" && b.BANK_NAME_ID == 1).CASH_DATE);
            // With payment type 3 the payment row points at the bank record of its own cheque, and
            // the cheque-only vendor leaves no payment row.
            Assert.Equal(db.BANK_RECORDS.Single(b => b.CHEQUE_NO == "CBoth").BANK_ID, db.PYMENTs.Single().BANK_ID);
        }

        [Fact]
        public void SecondBranches()
        {
            Add("Main", "3", "1");
            foreach (string type in new[] { "3", "1" })
            {
                FormCollection f = F("Br" + type, type, "1");
                f["Vendor_ID"] = "1";
                // Both branches join vendor 1 alongside its first branch.
                new VendorsController().AddVendorBranch(f, null);
            }
            Assert.Equal(new[] { "Main", "Br3", "Br1" }, db.VENDOR_BRANCH.Where(b => b.VENDOR_ID == 1).Select(b => b.VBNAME));
            // Only the type 1 branch, the third branch row, gets a payment row.
            Assert.Equal(3, db.PYMENTs.Single().V_BRANCH_ID);

            FormCollection bad = F("Bad", "1", "1");
            bad["Vendor_ID"] = "1";
            bad["CNIC"] = "changed";
            bad["Advance_pyment"] = "";
            // An empty advance makes the add fail. The form view returns with no model, no branch
            // is added, and the CNIC change to the vendor is not kept.
            Assert.Null(((ViewResult)new VendorsController().AddVendorBranch(bad, null)).Model);
            Assert.Equal(3, Db().VENDOR_BRANCH.Count());
            Assert.Null(Db().VENDORs.Find(1).CNIC);
        }

        [Fact]
        public void EditBranch()
        {
            Add("Ed", "1", "1");
            FormCollection f = F("Ed", "1", "1");
            f["V_BRANCH_ID"] = "1";
            f["Address"] = "New";
            f["Rate"] = "14";
            f["Advance_pyment"] = "6000";
            // V_BRANCH_ID picks the branch to change, and its address, rate and advance are
            // replaced.
            new VendorsController().EditVendor(f, null);
            var m = (VENDOR_BRANCH)((ViewResult)new VendorsController().PrintVendorContract1(1)).Model;
            Assert.Equal("New", m.ADDRESS);
            Assert.Equal(14, m.RATE_FEMAN);
            Assert.Equal(6000m, m.PYMENTs.Single().ADVANCE_AMOUNT);
        }

        [Fact]
        public void Renew()
        {
            Add("Rn", "1", "1");
            foreach (bool ok in new[] { true, false })
            {
                db.VENDOR_ROUTE_ENTRY.Add(new VENDOR_ROUTE_ENTRY { V_BRANCH_ID = 1, V_WEIGHT = 100, RATE = 10, IS_VERIFY = ok });
            }
            db.SaveChanges();
            // One entry of 100 x 10 = 1000 is set against the 5000 advance, leaving 4000; the
            // other entry is not counted.
            Assert.Equal(4000m, ((ViewResult)new VendorsController().RenewContract(1)).ViewData["PreviousBalance"]);
            FormCollection f = F("Rn", "1", "1");
            f["V_Branch_ID"] = "1";
            f["PreviousBalance"] = "4000";
            f["Advance_pyment"] = "2500";
            // The renewal moves the branch to contract 2, with its own advance of 2500.
            new VendorsController().RenewContract(f, null);
            Assert.Equal(2, db.VENDOR_BRANCH.Find(1).CONTRACT_NO);
            Assert.Equal(2500m, db.PYMENTs.Single(p => p.CONTRACT_NO == 2).ADVANCE_AMOUNT);

            // An edit changes the current contract's advance, and adds a cheque it did not have.
            f["Advance_pyment"] = "2600";
            new VendorsController().EditVendor(f, null);
            f["pyment_type"] = "2";
            f["issue_date"] = "2024-01-01";
            new VendorsController().EditVendor(f, null);
            // The edit touched only contract 2's payment, so contract 1 keeps 5000.
            Assert.Equal(new decimal?[] { 5000, 2600 }, Db().PYMENTs.OrderBy(p => p.CONTRACT_NO).Select(p => p.ADVANCE_AMOUNT));
            // Switching to payment type 2 on edit adds a 700 cheque record for contract 2.
            Assert.Equal(700m, Db().BANK_RECORDS.Single(b => b.CONTRACT_NO == 2).AMOUNT);

            // A cheque contract dates from its start; a renewal that fails half way changes nothing.
            new VendorsController().RenewContract(f, null);
            Assert.Equal(new DateTime(2024, 1, 1), Db().VENDOR_BRANCH.Find(1).CONTRACT_DATE);
            f["cash_date"] = "";
            Assert.Null(((ViewResult)new VendorsController().RenewContract(f, null)).Model);
            // The failed renewal with an empty cash date leaves contract 3 from the last good
            // renewal, with only contracts 1 and 2 archived.
            Assert.Equal(3, Db().VENDOR_BRANCH.Find(1).CONTRACT_NO);
            Assert.Equal(new int?[] { 1, 2 }, Db().OLD_CONTRACT.Select(o => o.CONTRACT_NO));
        }

        [Fact]
        public void OptionLists()
        {
            Add("Bee<i>", "1", "1");
            Add("Ant", "1", "2");
            // Names are HTML-encoded, and Ant comes before Bee.
            Assert.EndsWith("'>Ant </option><option value='1'>Bee&lt;i&gt; </option>", new VendorsController().AllVendorsByRouteID(1));
            Assert.Equal("<option value='1'>Bee&lt;i&gt; </option>", new VendorsController().GetAllVendorsByRouteID(1, 1));
            db.VENDOR_BRANCH.Find(1).CONTRACT_NO = 3;
            db.SaveChanges();
            // The contract options run from the branch's current number down to 1.
            Assert.Equal("<option value='3'>3</option><option value='2'>2</option><option value='1'>1</option>",
                new VendorsController().GetVendorsContractByID(1));
        }

        [Fact]
        public void DeactiveVendors()
        {
            Add("Dv", "3", "1", new Photo());
            Add("Kept", "3", "1");
            Assert.Equal(2, ((List<VENDOR_BRANCH>)((ViewResult)new VendorsController().DeactiveVendors()).Model).Count);
            // The posted field reaches the action through the request, while the argument passed
            // is an empty collection.
            var c = Posted(new VendorsController(), Form("Dv1", "1"));
            Assert.Equal("Setting", ((RedirectToRouteResult)c.DeactiveVendors(new FormCollection())).RouteValues["controller"]);
            // Only the first branch is deactivated, and the redirect goes to the Setting
            // controller.
            Assert.Equal(new bool?[] { false, true }, Db().VENDOR_BRANCH.Select(b => b.IS_ACTIVE));
            // Deactivation leaves the vendor's 3-byte photo in place.
            Assert.Equal(3, Db().VENDORs.Find(1).IMAGE.Length);
        }
    }
}
