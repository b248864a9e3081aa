/*
 * Drives BankController, SettingController and BankBO against the test database. Helpers create
 * banks through the controller, add branches and payments straight to the context, and read
 * results back through Db(). Transfer joins the controller's message and the count of saved TA
 * rows into one string, so each assertion checks the outcome and its effect together.
 */
using System.Linq;
using System.Web.Mvc;
using BusinessEntities.EntityBO;
using dalviDor.Controllers;
using DATAMODEL;
using Xunit;

namespace dalviDor.Tests
{
    public class BankTests : TestBase
    {
        /// <summary>
        /// The bank is found again by name, so names must differ within a test.
        /// </summary>
        int Bank(string name, string amount)
        {
            new SettingController().AddNewBank(Form("BankName", name, "Amount", amount, "Trans_Date", "2024-01-01"));
            return Db().BANKS_NAME.First(b => b.BANK_NAME == name).BANKNAME_ID;
        }

        /// <summary>
        /// A payment row is added only for a non-zero advance, so Branch(0) has none.
        /// </summary>
        int Branch(decimal advance)
        {
            VENDOR_BRANCH vb = db.VENDOR_BRANCH.Add(new VENDOR_BRANCH { VENDOR = new VENDOR(), CONTRACT_NO = 1, CONTRACT_TYPE = 1 });
            if (advance != 0)
            {
                db.PYMENTs.Add(new PYMENT { VENDOR_BRANCH = vb, ADVANCE_AMOUNT = advance });
            }
            db.SaveChanges();
            return vb.VENDOR_BRANCH_ID;
        }

        decimal Debit(int vb)
        {
            return new BankBO().GetTotlCrditAndDbitbyVendorBrchID(vb).TotalDebit;
        }

        string Transfer(int from, int to, string amount)
        {
            BankController c = new BankController();
            c.BankToBankTransact(Form("AMOUNT", amount, "BANKID_FROM", from.ToString(), "BANKID_TO", to.ToString(), "TRANSACT_DATE", "2024-02-01"));
            return c.ViewBag.Response + Db().BANK_TO_BANK_TRANSCT.Count(t => t.TRANSCT_TYPE == "TA");
        }

        [Fact]
        public void TransferNeedsSourceBalanceAndAddBalanceIsNB()
        {
            int a = Bank("A", "10000"), b = Bank("Bee", "0");
            // Bank A opens with 10000, which counts as incoming. Sending 4000 leaves 6000, so
            // 50000 is refused, exactly 6000 is allowed, and 0.01 is then refused. Bee then holds
            // 4000 + 6000 and can send 10000.
            Assert.Equal("Balance successfully  transfered..!1", Transfer(a, b, "4000"));
            Assert.Matches("^Sorry.*!1$", Transfer(a, b, "50000"));
            Assert.EndsWith("!2", Transfer(a, b, "6000"));
            Assert.EndsWith("!2", Transfer(a, b, "0.01"));
            Assert.EndsWith("!3", Transfer(b, a, "10000"));
            // A top-up is stored as one NB row carrying its amount.
            new BankController().AddBalanceToBank(Form("Amount", "2500", "Trans_Date", "2024-02-01", "BANKID_TO", b.ToString()));
            Assert.Equal(2500m, Db().BANK_TO_BANK_TRANSCT.Single(t => t.TRANSCT_TYPE == "NB").AMOUNT);
        }

        [Fact]
        public void ChequeIsAddedCancelledReplaced()
        {
            int vb = Branch(0);
            string b = Bank("A", "0").ToString(), v = vb.ToString(), vid = db.VENDOR_BRANCH.Find(vb).VENDOR_ID.ToString();
            foreach (string n in new[] { "C0", "C1" })
            {
                new BankController().AddNewCheque(Form("chequeNo", n, "Amount", "100", "CashDate", "2099-01-01", "Bank_ID", b, "VENDOR_BRANCH_ID", v, "VENDOR_ID", vid));
            }
            BANK_RECORDS c0 = new BankBO().GetAllBankRecords()[0];
            Assert.Equal("A", c0.BANKS_NAME.BANK_NAME);
            // Cancelling sets status 2, so only C1's 100 counts as debit.
            new BankController().ConfirmCancleCheque(c0.BANK_ID);
            Assert.Equal(2, Db().BANK_RECORDS.Find(c0.BANK_ID).STATUS);
            Assert.Equal(100m, Debit(vb));
            // C1, the next id, is replaced by C2 for 150: C1 gets status 3 and only C2 counts,
            // giving 150.
            new BankController().ReplaceCheque(Form("BankID", (c0.BANK_ID + 1).ToString(), "chequeNo", "C2", "Amount", "150", "CashDate", "2099-02-01", "BankNameID", b, "issueDate", "2024-03-01", "V_BRANCH_ID", v, "VENDOR_ID", vid));
            Assert.Equal(3, Db().BANK_RECORDS.Find(c0.BANK_ID + 1).STATUS);
            Assert.Equal(150m, Debit(vb));
        }

        [Fact]
        public void BranchBalanceIsAdvancesPlusActiveChequesMinusWeight()
        {
            // Debit is 1000 + 500 from the status-1 cheque, with the status-2 300 left out, making
            // 1500. Less the verified 10 × 20 = 200, that gives 1300.
            int vb = Branch(1000);
            db.BANK_RECORDS.Add(new BANK_RECORDS { V_BRANCH_ID = vb, AMOUNT = 500, STATUS = 1 });
            db.BANK_RECORDS.Add(new BANK_RECORDS { V_BRANCH_ID = vb, AMOUNT = 300, STATUS = 2 });
            db.VENDOR_ROUTE_ENTRY.Add(new VENDOR_ROUTE_ENTRY { V_BRANCH_ID = vb, V_WEIGHT = 10, RATE = 20, IS_VERIFY = true });
            db.SaveChanges();
            var r = new BankController().BalanceTransferTO(Form("VendorB_ID", vb.ToString()));
            Assert.Equal(1300d, (double)r.ViewBag.RAmont);
        }

        [Fact]
        public void BalanceTransferToCashBranch()
        {
            // From holds 1000; To and Empty hold nothing. Moving 400 leaves From at 600. Empty,
            // with no payment, gets a -100 row. To receives 400 + 100 = 500.
            int from = Branch(1000), to = Branch(0), empty = Branch(0);
            new BankController().BalanceTransfer(Form("FromVBID", from.ToString(), "TOVBID", to.ToString(), "Amount", "400"));
            new BankController().BalanceTransfer(Form("FromVBID", empty.ToString(), "TOVBID", to.ToString(), "Amount", "100"));
            Assert.Equal(600m, Debit(from));
            Assert.Equal(-100m, Debit(empty));
            Assert.Equal(500m, Debit(to));
        }

        [Fact]
        public void DeleteTransactionGoesToReport()
        {
            // Opening a bank stores exactly one transfer row, which is the row deleted here.
            Bank("A", "10");
            int id = Db().BANK_TO_BANK_TRANSCT.Single().TRANSCT_ID;
            var r = (RedirectToRouteResult)new BankController().Delete_transaction(id);
            Assert.Null(Db().BANK_TO_BANK_TRANSCT.Find(id));
            Assert.Equal("BankToBankTransactReport", r.RouteValues["action"]);
            Assert.Equal("Reports", r.RouteValues["controller"]);
        }
    }
}
