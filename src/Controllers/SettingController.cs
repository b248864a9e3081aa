/*
 * Admin screens for maintaining drivers, vehicles, banks and cash heads, guarded by
 * AdminSessionExpireFilter on the class. Each action creates a new SettingBO or CashHeadBO and
 * reads posted fields from the FormCollection by name. It saves through that object, then either
 * renders the list view with data fetched again or redirects. Adding a bank writes two records:
 * the bank name first, then an opening transaction that points at the saved bank's ID.
 */
using DalviDor.SessionManagement;
using BusinessEntities.SettingBO;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;
using TelnoMex.ActionFilter;
using System;

using System.Web;
using System.Web.Mvc;

namespace dalviDor.Controllers
{
    [AdminSessionExpireFilter]
    public class SettingController : Controller
    {
        //
        // GET: /Setting/
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult GoodsSetting()
        {
            return View();
        }
        public ActionResult DriversSetting()
        {
            SettingBO bo = new SettingBO();
            return View(bo.getAllDrivers());
        }
        [HttpPost]
        public ActionResult AddNewDriver(FormCollection form)
        {
            SettingBO bo = new SettingBO();
            DRIVER _Drivr = new DRIVER();
            _Drivr.DR_NAME = form["Driver_name"];
            bo.AddnewDriver(_Drivr);
           // Renders DriversSetting directly rather than redirecting, re-reading the driver list
           // after the insert.
           return View("DriversSetting",bo.getAllDrivers());
        }
        [HttpPost]
        public ActionResult AddNewVehicle(FormCollection form)
        {
            SettingBO bo = new SettingBO();
            VEHICLE _vehicle = new VEHICLE();
            _vehicle.VEHICLE_NO = form["Vehicle_no"];
            bo.AddnewVehicle(_vehicle);
            return View("VehicleSetting", bo.getAllVehicles());
        }
        public ActionResult VehicleSetting()
        {
            SettingBO bo = new SettingBO();
            return View(bo.getAllVehicles());
        }


        public ActionResult BanksSetting()
        {
            SettingBO bo = new SettingBO();
            return View(bo.getAllBanks());
        }
        [HttpPost]
        public ActionResult AddNewBank(FormCollection form)
        {
            SettingBO bo = new SettingBO();
            BANKS_NAME _bank = new BANKS_NAME();
           BANK_TO_BANK_TRANSCT _trasction=new BANK_TO_BANK_TRANSCT();
            _bank.BANK_NAME = form["BankName"];
            _bank.BANK_FULL_NAME = form["FullBankName"];
            // The returned entity, not _bank, supplies BANKNAME_ID below, so this insert has to
            // run before the transaction is filled in.
            BANKS_NAME mbank = bo.AddnewBankName(_bank);
            // decimal.Parse and DateTime.Parse throw if the field is missing or malformed, and by
            // then the bank name has already been saved.
            _trasction.AMOUNT =decimal.Parse(form["Amount"]);
            _trasction.TRANSACT_DATE = DateTime.Parse(form["Trans_Date"]);
            // Tagged with the fixed type code "OB" and tied to the new bank through BANKID_TO; no
            // other bank ID is set here.
            _trasction.TRANSCT_TYPE = "OB";
            // Admins also get UserSession at login (see checkLogin), so CREATED_BY takes the
            // admin's USER_ID.
            _trasction.CREATED_BY = SessionHelper.UserSession.USER_ID;
            _trasction.TRANSACT_TEXT = "";
            _trasction.BANKID_TO = mbank.BANKNAME_ID;
            
            bo.AddnewBankTransact(_trasction);

            return View("BanksSetting", bo.getAllBanks());
        }
        [HttpPost]
        public ActionResult AddNewHead(FormCollection form)
        {
            CashHeadBO bo = new CashHeadBO();
            HEAD_NAME head = new HEAD_NAME();
            head.NAME = form["HeadName"];
            bo.AddnewCashHeadName(head);
            // Redirects to the index of the HeadCash controller instead of rendering a settings
            // view.
            return RedirectToAction("index", "HeadCash");
        }
    }
}
