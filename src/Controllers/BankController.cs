/*
 * MVC controller for bank and cheque bookkeeping: it lists and looks up cheque records, creates,
 * cancels and replaces cheques, records deposits and bank-to-bank transfers, and moves balances
 * between vendor branches. Each action builds a fresh BankBO or VendorBO, copies FormCollection
 * fields into a data-model entity and passes it to that business object to persist, then renders a
 * view or redirects to Index. The class-level UserSessionExpireFilter runs before every action.
 * Form values are read with int, decimal and DateTime Parse, so a missing or malformed field
 * throws.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DATAMODEL;
using BusinessEntities.EntityBO;
using BusinessEntities.EnumClasses;
using TelnoMex.ActionFilter;
using System.Web.Routing;

namespace dalviDor.Controllers
{
    [UserSessionExpireFilter]
    public class BankController : Controller
    {
        /// <summary>
        /// Menu and Index load the same full set of bank records; only the view they render
        /// differs.
        /// </summary>
        public ActionResult Menu()
        {
            BankBO bnkTo = new BankBO();
            return View(bnkTo.GetAllBankRecords());
        }
        public ActionResult Index()
        {
            BankBO bnkTo = new BankBO();
            return View(bnkTo.GetAllBankRecords());
        }
        /// <summary>
        /// Read-only confirmation page; the cancellation itself happens in ConfirmCancleCheque.
        /// </summary>
        public ActionResult CancleCheque(int ChequeID)
        {
            BankBO bnkTo = new BankBO();
            BANK_RECORDS bnkObj = bnkTo.GetBankRecordByID(ChequeID);
            return View(bnkObj);
        }
        /// <summary>
        /// Records money added to a single bank: only BANKID_TO is set, with type code NB, whereas
        /// BankToBankTransact sets both ends and uses type TA. Afterwards it renders the
        /// BankToBankTransact view.
        /// </summary>
        [HttpPost]
        public ActionResult AddBalanceToBank(FormCollection form)
        {
            BusinessEntities.SettingBO.SettingBO settingBO = new BusinessEntities.SettingBO.SettingBO();
            BANKS_NAME TrickFix = new BANKS_NAME();
            BANK_TO_BANK_TRANSCT bnkToBnktrans = new BANK_TO_BANK_TRANSCT();
            settingBO.AddnewBankName(TrickFix);
            bnkToBnktrans.AMOUNT = decimal.Parse(form["Amount"]);
            bnkToBnktrans.TRANSACT_DATE = DateTime.Parse(form["Trans_Date"]);
            bnkToBnktrans.TRANSCT_TYPE = "NB";
            // UserSession is non-null here because the class-level filter short-circuits any
            // request without it.
            bnkToBnktrans.CREATED_BY=DalviDor.SessionManagement.SessionHelper.UserSession.USER_ID;
            bnkToBnktrans.TRANSACT_TEXT = form["TRANSACT_TEXT"];
            bnkToBnktrans.BANKID_TO = int.Parse(form["BANKID_TO"]);
            settingBO.AddnewBankTransact(bnkToBnktrans);
            return View("BankToBankTransact");
        }

        public ActionResult BankToBankTransact()
        {
            return View();
        }
        [HttpPost]
        public ActionResult BankToBankTransact(FormCollection form)
        {
            BankBO BankBalance = new BankBO();
            BANK_TO_BANK_TRANSCT bnkTobnk = new BANK_TO_BANK_TRANSCT();
            bnkTobnk.AMOUNT = decimal.Parse(form["AMOUNT"]);
            bnkTobnk.BANKID_FROM = int.Parse(form["BANKID_FROM"]);
            bnkTobnk.BANKID_TO = int.Parse(form["BANKID_TO"]);
            bnkTobnk.TRANSACT_DATE = DateTime.Parse(form["TRANSACT_DATE"]);
            bnkTobnk.TRANSACT_TEXT = form["TRANSACT_TEXT"];
            bnkTobnk.TRANSCT_TYPE = "TA";
            bnkTobnk.CREATED_BY = DalviDor.SessionManagement.SessionHelper.UserSession.USER_ID;
            // The bool from BankTransaction only selects the message put in ViewBag.Response; the
            // same view renders either way.
            bool isSuccess = BankBalance.BankTransaction(bnkTobnk);
            if (isSuccess)
                ViewBag.Response = "Balance successfully  transfered..!";
            else
                ViewBag.Response = "Sorry, balance can not be transfer please try again or check Bank Balance ..!";
            return View();
        }
        /// <summary>
        /// POST only and needs both sessions, because the class-level user filter and the admin
        /// filter both run, plus a valid anti-forgery token. After deleting, it returns to the
        /// transfer report on the Reports controller.
        /// </summary>
        [HttpPost]
        [AdminSessionExpireFilter]
        [ValidateAntiForgeryToken]
        public ActionResult Delete_transaction(int id)
        {
            BankBO EntryDeletion = new BankBO();
            EntryDeletion.DeleteBankTransaction(id);
            return RedirectToAction("BankToBankTransactReport", "Reports", null);
        }
        /// <summary>
        /// Cancels the cheque with the given id, then returns to Index; the request must supply the
        /// value under the name BankID.
        /// </summary>
        public ActionResult ConfirmCancleCheque(int BankID)
        {
            BankBO bnkTo = new BankBO();
            bnkTo.CancelChequeByID(BankID);
            return RedirectToAction("index");
        }
        /// <summary>
        /// GET shows the form pre-filled from the vendor branch the new cheque will belong to.
        /// </summary>
        public ActionResult AddNewCheque(int VendorBranchID)
        {
            VendorBO v_BO = new VendorBO();
            VENDOR_BRANCH vBO = v_BO.GetVendorBranchByID(VendorBranchID);
            return View(vBO);
        }
        [HttpPost]
        public ActionResult AddNewCheque(FormCollection form)
        {
            BankBO ChequeCreate = new BankBO();
            BANK_RECORDS cheque = new BANK_RECORDS();

            cheque.CHEQUE_NO = form["chequeNo"];
            cheque.AMOUNT = decimal.Parse(form["Amount"]);
            cheque.CASH_DATE = DateTime.Parse(form["CashDate"]);
            cheque.BANK_NAME_ID = int.Parse(form["Bank_ID"]);
            // The issue date is the server time at creation, and new cheques start active with
            // ChequeStatus.Active.
            cheque.ISSUE_DATE = DateTime.Now;
            cheque.IS_ACTIVE = true;
            cheque.STATUS = (int)ChequeStatus.Active;
            cheque.V_BRANCH_ID = int.Parse(form["VENDOR_BRANCH_ID"]);
            cheque.VANDOR_ID = int.Parse(form["VENDOR_ID"]);
            // The contract number is looked up from the branch rather than taken from the form;
            // V_BRANCH_ID was assigned just above, so .Value has a value.
            cheque.CONTRACT_NO = VendorBO.GetVendorContractNoBYVBID(cheque.V_BRANCH_ID.Value);
            ChequeCreate.AddnewCheque(cheque);

            return RedirectToAction("index");
        }
        public ActionResult BalanceTransfer()
        {
            return View();
        }
        /// <summary>
        /// Moves an amount from one vendor branch to another. In every branch that runs, the source
        /// branch is debited the full amount via SubCashFromVendor, and the target's CONTRACT_TYPE
        /// decides the credit: 1 adds an advance payment, 2 adds an active cheque, and any other
        /// type splits into one payment and one cheque.
        /// </summary>
        [HttpPost]
        public ActionResult BalanceTransfer(FormCollection form)
        {
            BankBO BankBalance = new BankBO();
            VendorBO v_BO = new VendorBO();

            int FromVendorB_ID = int.Parse(form["FromVBID"]);
            int ToVendorB_ID = int.Parse(form["TOVBID"]);
            double TransferBalance = double.Parse(form["Amount"]);
            VENDOR_BRANCH vBO = v_BO.GetVendorBranchByID(ToVendorB_ID);


            if (vBO.CONTRACT_TYPE == 1)
            {
                BankBalance.SubCashFromVendor(FromVendorB_ID, TransferBalance);
                PYMENT payem1 = new PYMENT();
                payem1.ADVANCE_AMOUNT = (decimal)TransferBalance;
                payem1.V_BRANCH_ID = vBO.VENDOR_BRANCH_ID;
                payem1.VENDOR_ID = vBO.VENDOR_ID;
                payem1.HEAD_NAME_ID = 1;
                payem1.CONTRACT_NO = VendorBO.GetVendorContractNoBYVBID(vBO.VENDOR_BRANCH_ID);
                payem1.TRANS_DATE = DateTime.Now;
                v_BO.AddnewPyment(payem1);
            }
            else if (vBO.CONTRACT_TYPE == 2)
            {
                BankBalance.SubCashFromVendor(FromVendorB_ID, TransferBalance);
                BANK_RECORDS bankrecord = new BANK_RECORDS();
                bankrecord.AMOUNT = (decimal)TransferBalance;
                bankrecord.CASH_DATE = DateTime.Parse(form["cash_date"]);
                bankrecord.CHEQUE_NO = form["ChequeNo"];
                bankrecord.BANK_NAME_ID = int.Parse(form["BankID"]);
                bankrecord.V_BRANCH_ID = vBO.VENDOR_BRANCH_ID;
                bankrecord.VANDOR_ID = vBO.VENDOR_ID;
                bankrecord.CONTRACT_NO = VendorBO.GetVendorContractNoBYVBID(vBO.VENDOR_BRANCH_ID);
                bankrecord.STATUS = (int)ChequeStatus.Active;
                bankrecord.IS_ACTIVE = true;
                bankrecord.ISSUE_DATE = DateTime.Now;
                BankBalance.AddnewCheque(bankrecord);
            }
            else if (TransferBalance == ((double)(decimal.Parse(form["cashAmount"]) + decimal.Parse(form["ChequeAmount"]))))
            {
                BankBalance.SubCashFromVendor(FromVendorB_ID, TransferBalance);
                PYMENT payem1 = new PYMENT();
                payem1.ADVANCE_AMOUNT = decimal.Parse(form["cashAmount"]);
                payem1.V_BRANCH_ID = vBO.VENDOR_BRANCH_ID;
                payem1.VENDOR_ID = vBO.VENDOR_ID;
                payem1.HEAD_NAME_ID = 1;
                payem1.CONTRACT_NO = VendorBO.GetVendorContractNoBYVBID(vBO.VENDOR_BRANCH_ID);
                payem1.TRANS_DATE = DateTime.Now;
                v_BO.AddnewPyment(payem1);


                BANK_RECORDS bankrecord2 = new BANK_RECORDS();
                bankrecord2.AMOUNT = decimal.Parse(form["ChequeAmount"]);
                bankrecord2.CASH_DATE = DateTime.Parse(form["cash_date"]);
                bankrecord2.CHEQUE_NO = form["ChequeNo"];
                bankrecord2.BANK_NAME_ID = int.Parse(form["BankID"]);
                bankrecord2.V_BRANCH_ID = vBO.VENDOR_BRANCH_ID;
                bankrecord2.VANDOR_ID = vBO.VENDOR_ID;
                bankrecord2.CONTRACT_NO = VendorBO.GetVendorContractNoBYVBID(vBO.VENDOR_BRANCH_ID);
                bankrecord2.STATUS = (int)ChequeStatus.Active;
                bankrecord2.IS_ACTIVE = true;
                bankrecord2.ISSUE_DATE = DateTime.Now;
                BankBalance.AddnewCheque(bankrecord2);
            }
            return View();
        }
        /// <summary>
        /// AJAX helper that returns the _CashTransfer partial for the chosen target branch, with
        /// its balance in ViewBag.RAmont.
        /// </summary>
        [HttpPost]
        public PartialViewResult BalanceTransferTO(FormCollection form)
        {
            BankBO BankBalance = new BankBO();
            VendorBO v_BO = new VendorBO();
            double balance = 0;
            int ToVendorB_ID = int.Parse(form["VendorB_ID"]);
            VENDOR_BRANCH vBO = v_BO.GetVendorBranchByID(ToVendorB_ID);
            decimal? CashAdvance = vBO.PYMENTs.Where(bnkk => bnkk.IS_ACTIVE == true).Sum(p => p.ADVANCE_AMOUNT);
            // Balance is active advance payments, plus cheques that are both Active in STATUS and
            // IS_ACTIVE, minus verified route entries valued at weight times rate. For example,
            // advances of 1000 and cheques of 500 with one verified entry of weight 10 at rate 30
            // give 1000 + 500 - 300 = 1200.
            balance = (double)CashAdvance + Convert.ToDouble(vBO.BANK_RECORDS.Where(bnkk => ((bnkk.STATUS == (int)ChequeStatus.Active) && (bnkk.IS_ACTIVE == true))).Sum(p => p.AMOUNT)) - Convert.ToDouble(vBO.VENDOR_ROUTE_ENTRY.Where(vre => vre.IS_VERIFY == true).Sum((tw) => tw.V_WEIGHT * tw.RATE));
            ViewBag.RAmont = balance;
            return PartialView("_CashTransfer", vBO);
        }
        public ActionResult CashTransfer(FormCollection form)
        {

            int FromCashVendorB_ID = int.Parse(form["TOCashVendorB_ID"]);
            int ToCashVendorB_ID = int.Parse(form["TOCashVendorB_ID"]);
            Double TransferCashBalance = double.Parse(form["Amount"]);

            return View();
        }
        public ActionResult ChequeTransfer(FormCollection form)
        {

            return View();
        }
        /// <summary>
        /// GET shows the existing cheque so its fields can be edited into a replacement.
        /// </summary>
        public ActionResult ReplaceCheque(int ChequeID)
        {

            BankBO bnkTo = new BankBO();
            BANK_RECORDS bnkObj = bnkTo.GetBankRecordByID(ChequeID);
            return View(bnkObj);
        }
        [HttpPost]
        public ActionResult ReplaceCheque(FormCollection form)
        {
            BankBO ChequeCreate = new BankBO();
            BANK_RECORDS cheque = new BANK_RECORDS();

            // Unlike AddNewCheque, this sets BANK_ID from the posted form and takes ISSUE_DATE
            // from the form rather than the clock, before handing the entity to
            // BankBO.ReplaceCheque.
            cheque.BANK_ID = int.Parse(form["BankID"]);
            cheque.CHEQUE_NO = form["chequeNo"];
            cheque.AMOUNT = decimal.Parse(form["Amount"]);
            cheque.CASH_DATE = DateTime.Parse(form["CashDate"]);
            cheque.BANK_NAME_ID = int.Parse(form["BankNameID"]);
            cheque.ISSUE_DATE = DateTime.Parse(form["issueDate"]);
            cheque.STATUS = (int)ChequeStatus.Active;
            cheque.IS_ACTIVE = true;
            cheque.V_BRANCH_ID = int.Parse(form["V_BRANCH_ID"]);
            cheque.VANDOR_ID = int.Parse(form["VENDOR_ID"]);
            cheque.CONTRACT_NO = VendorBO.GetVendorContractNoBYVBID(cheque.V_BRANCH_ID.Value);
            ChequeCreate.ReplaceCheque(cheque);

            return RedirectToAction("index");
        }

    }
}
