/*
 * Drives the setting, cash-head and user controllers through their form actions and checks the
 * rows they leave, reading back through a fresh context. Users are followed through a refused
 * create, a stored create, sign-in, edit and delete.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using BusinessEntities;
using dalviDor.Controllers;
using DATAMODEL;
using Xunit;

namespace dalviDor.Tests
{
    public class SettingTests : TestBase
    {
        [Fact]
        public void DriversAndVehiclesAreAddedAndListed()
        {
            new SettingController().AddNewDriver(Form("Driver_name", "Aslam"));
            new SettingController().AddNewDriver(Form("Driver_name", "Bilal"));
            Assert.Equal(new[] { "Aslam", "Bilal" }, Db().DRIVERs.Select(d => d.DR_NAME).ToList());
            new SettingController().AddNewVehicle(Form("Vehicle_no", "LHR-1"));
            new SettingController().AddNewVehicle(Form("Vehicle_no", "LHR-2"));
            Assert.Equal(new[] { "LHR-1", "LHR-2" }, Db().VEHICLEs.Select(v => v.VEHICLE_NO).ToList());
        }

        [Fact]
        public void BankOpeningAmountIsStored()
        {
            // The opening amount becomes one transaction of type "OB" to the new bank, with
            // CREATED_BY equal to 1, the id of the admin that TestBase signs in.
            new SettingController().AddNewBank(Form("BankName", "HBL", "FullBankName", "Habib Bank", "Amount", "5000", "Trans_Date", "2024-03-01"));
            var t = Db().BANK_TO_BANK_TRANSCT.Single();
            Assert.Equal(new object[] { "OB", 5000m, new DateTime(2024, 3, 1), 1, Db().BANKS_NAME.Single().BANKNAME_ID },
                new object[] { t.TRANSCT_TYPE, t.AMOUNT, t.TRANSACT_DATE, t.CREATED_BY, t.BANKID_TO });
        }

        [Fact]
        public void CashHeadTakesAmountsButNotText()
        {
            new SettingController().AddNewHead(Form("HeadName", "Fuel"));
            string id = Db().HEAD_NAME.Max(h => h.HEAD_NAME_ID).ToString();
            // Each call posts one amount for the new head on the same date and returns the message
            // the view shows.
            Func<string, dynamic> add = a => ((ViewResult)new HeadCashController().AddNewPymentByHeadID(Form("amount", a, "Head_Name_ID", id, "entry_Date", "2024-03-01"))).ViewBag.Msg;
            add("100");
            Assert.Equal("Amount Added Successfully..!", add("250.5"));
            // Text that is not a number is refused, so only 100 and 250.5 are stored.
            Assert.Equal("Amount Not Added", add("abc"));
            Assert.Equal(new decimal?[] { 100m, 250.5m }, Db().CASH_HEAD.Select(c => c.TotalCashAmount).ToList());
        }

        [Fact]
        public void UserIsCreatedEditedAndDeleted()
        {
            var f = Form("CNIC", "1", "F_NAME", "Ali", "L_NAME", "K", "CONTACT_NO", "0", "EMAIL", "ali@x", "PWD", "pw", "STATUS", "true", "TYPE", "x", "Permission", "1,3");
            // TYPE "x" returns the form view and stores nothing: the one user counted is the
            // seeded admin.
            Assert.IsType<ViewResult>(new UserController().Create(f));
            Assert.Equal(1, Db().USERs.Count());
            f["TYPE"] = "2";
            new UserController().Create(f);
            USER u = Db().USERs.Single(x => x.EMAIL == "ali@x");
            // Permission "1,3" turns on the first and third flags, SUPERVISION and EDIT_OPTION,
            // and leaves the other three false.
            Assert.Equal(new bool?[] { true, false, true, false, false }, new[] { u.SUPERVISION, u.ADD_OPTION, u.EDIT_OPTION, u.DELETE_OPTION, u.ADD_VOUCHER });
            Assert.True(new AccountsBO().AuthenticateUser("ali@x", "pw", out u));
            f["USER_ID"] = u.USER_ID.ToString();
            f["F_NAME"] = "Asad";
            f["TYPE"] = "1";
            // Edit finds the user by USER_ID and replaces the name and the type.
            new UserController().Edit(f);
            u = Db().USERs.Find(u.USER_ID);
            Assert.Equal("Asad 1", u.F_NAME + " " + u.TYPE);
            new UserController().Delete(Form("USER_ID", f["USER_ID"]));
            // Once the user is deleted, the same email and password no longer sign in.
            Assert.False(new AccountsBO().AuthenticateUser("ali@x", "pw", out u));
        }
    }
}
