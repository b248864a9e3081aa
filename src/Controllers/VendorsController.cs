/*
 * Serves the vendor screens. It lists vendors and branches, returns dropdown option fragments
 * built from branches, and handles the forms that create a vendor with its first branch, add a
 * branch, edit a branch, renew a branch's contract and deactivate branches. Posted forms arrive as
 * raw FormCollection fields and are parsed by hand, so a missing or malformed numeric or date
 * field throws. Writes follow a fixed order: the vendor, then the branch using the vendor id, then
 * a payment and/or cheque record using the branch id; in the combined case the cheque id feeds the
 * payment. Payments and cheques are tied to a branch by its id and its CONTRACT_NO, which starts
 * at 1 and rises by one on each renewal. Most actions work through a fresh VendorBO, while edit
 * and deactivate use a db_dalviDorEntities context directly.
 */
using BusinessEntities;
using BusinessEntities.EntityBO;
using BusinessEntities.EnumClasses;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;
using TelnoMex.ActionFilter;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace dalviDor.Controllers {
    /// <summary>
    /// The filter attribute on the class applies to every action below, including the actions that
    /// return raw string fragments.
    /// </summary>
    [UserSessionExpireFilter]
    public class VendorsController : Controller {

        public ActionResult menu() {
            return View();
        }

        public ActionResult Index() {
            VendorBO objvendor = new VendorBO();
            return View(objvendor.GetAllVendors());
        }

        /// <summary>
        /// V_id is a vendor id, and the add-branch form's model is that VENDOR, not a branch.
        /// </summary>
        public ActionResult AddVendorBranch(int V_id) {
            VendorBO objvendor = new VendorBO();
            VENDOR vendors = objvendor.GetVendorByID(V_id);
            return View(vendors);
        }

        /// <summary>
        /// Builds option tags for a branch's contracts, counting down from its current CONTRACT_NO
        /// to 1 so the newest comes first. For CONTRACT_NO 3 the result is options 3, 2, 1,
        /// returned as raw markup for the caller to place inside a select.
        /// </summary>
        [HttpPost]
        public string GetVendorsContractByID(int VB_ID) {

            VendorBO objvendor = new VendorBO();
            VENDOR_BRANCH vendors = objvendor.GetVendorBranchByID(VB_ID);
            string get_o = "";
            // A CONTRACT_NO below 1 skips the loop and returns an empty string.
            for (int i = (int)vendors.CONTRACT_NO; i >= 1; i--) {
                get_o = get_o + "<option value='" + i + "'>" + i + "</option>";
            }

            return get_o;
        }
        /// <summary>
        /// Returns option tags for the branches on a route, sorted by branch name. The list starts
        /// with a placeholder option whose value is empty, so a form can tell that no choice was
        /// made.
        /// </summary>
        public string AllVendorsByRouteID(int RouteID) {

            VendorBO objvendor = new VendorBO();
            List<VENDOR_BRANCH> vendors = objvendor.GetAllVendorsByRouteId(RouteID);


            string str = "<option value=''>-- Select Vendor--*</option>";

            // The projection keeps only the fields an option needs, and sorting happens in memory
            // on the list already returned.
            var ord = vendors.Select(x => new {
                VBNAME = x.VBNAME,
                VENDOR_BRANCH_ID = x.VENDOR_BRANCH_ID,
                ADDRESS = x.ADDRESS
            }).OrderBy(vb => vb.VBNAME);

            foreach (var a in ord) {
                // Name and address are HTML-encoded because they are form-entered text placed
                // inside markup. They are joined by one space, so a branch named A at address B
                // shows as "A B".
                str += "<option value='" + a.VENDOR_BRANCH_ID + "'>" + HttpUtility.HtmlEncode(a.VBNAME) + " " + HttpUtility.HtmlEncode(a.ADDRESS) + "</option>";
            }
            return str;
        }

        /// <summary>
        /// Builds the same fragment as AllVendorsByRouteID but also filters by payment type and
        /// adds no placeholder, so a route with no matching branch yields an empty string.
        /// </summary>
        public string GetAllVendorsByRouteID(int RouteID, int PaymentType) {

            VendorBO objvendor = new VendorBO();
            List<VENDOR_BRANCH> vendors = objvendor.GetAllVendorsByRouteIdWithPayment(RouteID, PaymentType);


            string str = "";

            var ord = vendors.Select(x => new {
                VBNAME = x.VBNAME,
                VENDOR_BRANCH_ID = x.VENDOR_BRANCH_ID,
                ADDRESS = x.ADDRESS
            }).OrderBy(vb => vb.VBNAME);

            foreach (var a in ord) {
                str += "<option value='" + a.VENDOR_BRANCH_ID + "'>" + HttpUtility.HtmlEncode(a.VBNAME) + " " + HttpUtility.HtmlEncode(a.ADDRESS) + "</option>";
            }
            return str;
        }

        /// <summary>
        /// Adds a branch to an existing vendor inside one transaction begun on VendorBO, and also
        /// updates the vendor's CNIC and, optionally, its image. In this method the new branch is
        /// stored with IS_FIRST_BRANCH false, contract number 1 and a zero previous balance.
        /// </summary>
        [HttpPost]
        public ActionResult AddVendorBranch(FormCollection collection, HttpPostedFileBase file) {
            DbContextTransaction transaction = null;
            try {

                // Vendor_ID must be present and numeric; a parse failure lands in the catch and
                // the form is shown again.
                int Vendor_ID = int.Parse(collection["Vendor_ID"]);
                int branchid = 0;
                VENDOR vend = new VENDOR();
                BANK_RECORDS br = new BANK_RECORDS();
                PYMENT p = new PYMENT();
                VendorBO objvendor = new VendorBO();
                // The transaction is begun before any write, so the writes through this VendorBO
                // fall between BeginTransaction and the Commit calls below.
                transaction = objvendor.BeginTransaction();
                VENDOR_BRANCH vbr = new VENDOR_BRANCH();
                vend.CNIC = collection["CNIC"];

                vend.VENDOR_ID = Vendor_ID;
                // The whole upload is read into memory using its declared ContentLength; with no
                // file, IMAGE stays null on this VENDOR.
                if (file != null) {
                    byte[] file_byte = null;
                    BinaryReader reader = new BinaryReader(file.InputStream);
                    file_byte = reader.ReadBytes(file.ContentLength);
                    vend.IMAGE = file_byte;
                }
                // The VENDOR sent to UpdateVendor carries only the id, the CNIC and, when a file
                // came, the image.
                objvendor.UpdateVendor(vend);
                int contract_type = int.Parse(collection["C_Type"]);
                // Contract type 3 needs no start or end dates and no payment. The branch takes its
                // contract date from the ContaractDate field, and the user returns to the list.
                if (contract_type == 3) {

                    vbr.VENDOR_ID = Vendor_ID;
                    vbr.VBNAME = collection["V_Name"];
                    vbr.PHONE_NO = collection["phone_no"];
                    vbr.ADDRESS = collection["Address"];
                    vbr.GOODS_ID = int.Parse(collection["Goods_id"]);
                    vbr.ROUTE_ID = int.Parse(collection["RouteID"]);
                    vbr.RATE_FEMAN = int.Parse(collection["Rate"]);
                    vbr.MONTHLY_WASTE = double.Parse(collection["Monthly_waste"]);
                    vbr.IS_ACTIVE = true;
                    vbr.IS_FIRST_BRANCH = false;
                    vbr.CONTRACT_NO = 1;
                    vbr.PREVIOUS_BALANCE = 0;
                    vbr.CONTRACT_DATE = DateTime.Parse(collection["ContaractDate"]);
                    vbr.CONTRACT_TYPE = contract_type;

                    branchid = objvendor.AddnewVendorBranch(vbr);
                    transaction.Commit();

                    return RedirectToAction("index");
                } else {
                    // Every other contract type also carries start and end dates and a payment
                    // type. The payment type then selects whether a payment, a cheque record or
                    // both are written.
                    int pyment_type = int.Parse(collection["pyment_type"]);
                    vbr.VENDOR_ID = Vendor_ID;
                    vbr.VBNAME = collection["V_Name"];
                    vbr.PHONE_NO = collection["phone_no"];
                    vbr.ADDRESS = collection["Address"];
                    vbr.GOODS_ID = int.Parse(collection["Goods_id"]);
                    vbr.ROUTE_ID = int.Parse(collection["RouteID"]);
                    vbr.RATE_FEMAN = int.Parse(collection["Rate"]);
                    vbr.MONTHLY_WASTE = double.Parse(collection["Monthly_waste"]);
                    vbr.END_DATE = DateTime.Parse(collection["end_date"]);
                    vbr.START_DATE = DateTime.Parse(collection["start_date"]);
                    vbr.PYMENT_TYPE = pyment_type;
                    vbr.IS_ACTIVE = true;
                    vbr.IS_FIRST_BRANCH = false;
                    vbr.PREVIOUS_BALANCE = 0;
                    vbr.CONTRACT_NO = 1;
                    vbr.CONTRACT_DATE = DateTime.Parse(collection["Pyment_Date"]);
                    vbr.CONTRACT_TYPE = contract_type;

                    // The branch is inserted first because its returned id is what ties the
                    // payment or cheque record to it.
                    branchid = objvendor.AddnewVendorBranch(vbr);

                    // Payment type 1 writes a payment alone. BANK_ID is -1 because no cheque
                    // record is written in this case, and TRANS_DATE is the server's current time.
                    if (pyment_type == 1) {
                        p.ADVANCE_AMOUNT = decimal.Parse(collection["Advance_pyment"]);
                        p.VENDOR_ID = Vendor_ID;
                        p.V_BRANCH_ID = branchid;
                        p.CONTRACT_NO = 1;
                        p.BANK_ID = -1;
                        p.HEAD_NAME_ID = 1;
                        p.TRANS_DATE = DateTime.Now;

                        objvendor.AddnewPyment(p);
                    } else if (pyment_type == 2) {
                        br.VANDOR_ID = Vendor_ID;
                        br.V_BRANCH_ID = branchid;
                        br.CONTRACT_NO = 1;
                        br.AMOUNT = decimal.Parse(collection["cheque_Amnt"]);
                        br.ISSUE_DATE = DateTime.Now;
                        br.CHEQUE_NO = collection["cheque_no"];
                        br.CASH_DATE = DateTime.Parse(collection["cash_date"]);
                        br.BANK_NAME_ID = int.Parse(collection["Bank_ID"]);
                        br.STATUS = (int)ChequeStatus.Active;
                        objvendor.AddnewBank(br);
                    } else {
                        br.VANDOR_ID = Vendor_ID;
                        br.CONTRACT_NO = 1;
                        br.V_BRANCH_ID = branchid;
                        br.AMOUNT = decimal.Parse(collection["cheque_Amnt"]);
                        br.ISSUE_DATE = DateTime.Now;
                        br.CHEQUE_NO = collection["cheque_no"];
                        br.CASH_DATE = DateTime.Parse(collection["cash_date"]);
                        br.BANK_NAME_ID = int.Parse(collection["Bank_ID"]);
                        br.STATUS = (int)ChequeStatus.Active;
                        int banck_record = objvendor.AddnewBank(br);

                        p.ADVANCE_AMOUNT = decimal.Parse(collection["Advance_pyment"]);
                        p.VENDOR_ID = Vendor_ID;
                        p.CONTRACT_NO = 1;
                        p.HEAD_NAME_ID = 1;
                        p.V_BRANCH_ID = branchid;
                        p.BANK_ID = banck_record;
                        p.TRANS_DATE = DateTime.Now;

                        objvendor.AddnewPyment(p);
                    }
                    transaction.Commit();
                    // The paths other than type 3 end on the printable contract for the new
                    // branch, whose id is passed as VB.
                    return RedirectToAction("PrintVendorContract1", new { VB = branchid });
                }


            } catch {
                if (transaction != null) {
                    transaction.Dispose();
                }
                return View();
            }
        }

        public ActionResult Create() {
            return View();
        }
        public ActionResult AddNewVendor() {
            return View();
        }

        public ActionResult Vendor_Preview(string Address, string V_name, int Rate, DateTime start_date, DateTime end_date)
        {
            return View();
        }

        /// <summary>
        /// Creates a vendor together with its first branch, then the payment or cheque for that
        /// branch's first contract. Unlike AddVendorBranch, no transaction or catch wraps these
        /// steps, so an exception propagates out of the action.
        /// </summary>
        [HttpPost]
        public ActionResult AddNewVendor(FormCollection collection, HttpPostedFileBase file) {
            int branchid = 0;
            VendorBO objvendor = new VendorBO();
            VENDOR vend = new VENDOR();
            BANK_RECORDS br = new BANK_RECORDS();
            PYMENT p = new PYMENT();
            VENDOR_BRANCH vbr = new VENDOR_BRANCH();

            int contract_type = int.Parse(collection["C_Type"]);

            // The image is read before the contract-type split so both paths can store it; it
            // stays null when no file is posted.
            byte[] file_byte = null;
            if (file != null) {
                BinaryReader reader = new BinaryReader(file.InputStream);
                file_byte = reader.ReadBytes(file.ContentLength);
            }
            if (contract_type == 3) {
                vend.IMAGE = file_byte;
                vend.IS_ACTIVE = true;
                vend.CNIC = collection["CNIC"];
                // The vendor is inserted first because the branch needs the id that AddnewVendor
                // returns.
                int vendorid = objvendor.AddnewVendor(vend);
                vbr.VENDOR_ID = vendorid;

                vbr.PHONE_NO = collection["phone_no"];
                vbr.VBNAME = collection["V_Name"];
                vbr.ADDRESS = collection["Address"];
                vbr.GOODS_ID = int.Parse(collection["Goods_id"]);
                vbr.ROUTE_ID = int.Parse(collection["RouteID"]);
                vbr.RATE_FEMAN = int.Parse(collection["Rate"]);
                // An empty Monthly_waste is stored as 0. A field missing from the form gives null,
                // which passes this check and makes double.Parse throw.
                if (collection["Monthly_waste"] != "") {
                    vbr.MONTHLY_WASTE = double.Parse(collection["Monthly_waste"]);
                } else {
                    vbr.MONTHLY_WASTE = 0;
                }
                vbr.CONTRACT_NO = 1;
                vbr.PREVIOUS_BALANCE = 0m;
                // IS_FIRST_BRANCH is true on this creation path, while AddVendorBranch stores
                // false.
                vbr.IS_FIRST_BRANCH = true;
                vbr.IS_ACTIVE = true;
                // For type 3 the contract date is the server's current time rather than a posted
                // value.
                vbr.CONTRACT_DATE = DateTime.Now;
                vbr.CONTRACT_TYPE = contract_type;

                branchid = objvendor.AddnewVendorBranch(vbr);


                return RedirectToAction("index");
            } else {
                int pyment_type = int.Parse(collection["pyment_type"]);
                vend.IMAGE = file_byte;
                vend.IS_ACTIVE = true;
                vend.CNIC = collection["CNIC"];
                int vendorid = objvendor.AddnewVendor(vend);
                vbr.VENDOR_ID = vendorid;
                vbr.PHONE_NO = collection["phone_no"];
                vbr.VBNAME = collection["V_Name"];
                vbr.ADDRESS = collection["Address"];
                vbr.GOODS_ID = int.Parse(collection["Goods_id"]);
                vbr.ROUTE_ID = int.Parse(collection["RouteID"]);
                // Rate, Monthly_waste and start_date may be left empty here. The first two fall
                // back to 0, and an empty start_date leaves START_DATE unset.
                if (collection["Rate"] != "") {
                    vbr.RATE_FEMAN = int.Parse(collection["Rate"]);
                } else {
                    vbr.RATE_FEMAN = 0;
                }
                if (collection["Monthly_waste"] != "") {
                    vbr.MONTHLY_WASTE = double.Parse(collection["Monthly_waste"]);
                } else {
                    vbr.MONTHLY_WASTE = 0;
                }
                if (collection["start_date"] != "") {
                    vbr.START_DATE = DateTime.Parse(collection["start_date"]);
                }
                // end_date has no such fallback and must parse.
                vbr.END_DATE = DateTime.Parse(collection["end_date"]);
                vbr.PYMENT_TYPE = pyment_type;
                vbr.IS_ACTIVE = true;
                vbr.CONTRACT_NO = 1;
                vbr.PREVIOUS_BALANCE = 0m;
                vbr.IS_FIRST_BRANCH = true;

                // Payment type 2 takes its contract date from start_date, so for that type
                // start_date must not be empty even though the check above allows it. Other types
                // use Pyment_Date.
                if (vbr.PYMENT_TYPE != 2) {
                    vbr.CONTRACT_DATE = DateTime.Parse(collection["Pyment_Date"]);
                } else {
                    vbr.CONTRACT_DATE = DateTime.Parse(collection["start_date"]);
                }

                vbr.CONTRACT_TYPE = contract_type;

                branchid = objvendor.AddnewVendorBranch(vbr);

                if (pyment_type == 1) {
                    p.ADVANCE_AMOUNT = decimal.Parse(collection["Advance_pyment"]);
                    p.VENDOR_ID = vendorid;
                    p.CONTRACT_NO = 1;
                    p.HEAD_NAME_ID = 1;
                    p.V_BRANCH_ID = branchid;
                    p.BANK_ID = -1;
                    // Here the payment's TRANS_DATE is the posted Pyment_Date, whereas
                    // AddVendorBranch uses the current time.
                    p.TRANS_DATE = DateTime.Parse(collection["Pyment_Date"]);
                    objvendor.AddnewPyment(p);

                } else if (pyment_type == 2) {
                    br.VANDOR_ID = vendorid;
                    br.CONTRACT_NO = 1;
                    br.V_BRANCH_ID = branchid;
                    br.AMOUNT = decimal.Parse(collection["cheque_Amnt"]);
                    br.ISSUE_DATE = DateTime.Now;
                    br.CHEQUE_NO = collection["cheque_no"];
                    br.CASH_DATE = DateTime.Parse(collection["cash_date"]);
                    br.BANK_NAME_ID = int.Parse(collection["Bank_ID"]);
                    br.STATUS = (int)ChequeStatus.Active;
                    objvendor.AddnewBank(br);
                } else {
                    br.VANDOR_ID = vendorid;
                    br.CONTRACT_NO = 1;
                    br.V_BRANCH_ID = branchid;
                    br.AMOUNT = decimal.Parse(collection["cheque_Amnt"]);
                    br.ISSUE_DATE = DateTime.Now;
                    br.CHEQUE_NO = collection["cheque_no"];
                    br.CASH_DATE = DateTime.Parse(collection["cash_date"]);
                    br.BANK_NAME_ID = int.Parse(collection["Bank_ID"]);
                    br.STATUS = (int)ChequeStatus.Active;
                    // The cheque id returned here becomes the payment's BANK_ID, so this insert
                    // must come before the payment's.
                    int banck_record = objvendor.AddnewBank(br);

                    p.ADVANCE_AMOUNT = decimal.Parse(collection["Advance_pyment"]);
                    p.VENDOR_ID = vendorid;
                    p.CONTRACT_NO = 1;
                    p.HEAD_NAME_ID = 1;
                    p.V_BRANCH_ID = branchid;
                    p.BANK_ID = banck_record;
                    p.TRANS_DATE = DateTime.Parse(collection["Pyment_Date"]);
                    objvendor.AddnewPyment(p);
                }
                return RedirectToAction("PrintVendorContract1", new { VB = branchid });
            }
            
        }

        /// <summary>
        /// Streams a vendor's stored image, or returns 404 when no bytes are stored. The content
        /// type is image/jpg whatever format was uploaded, because the bytes are stored exactly as
        /// posted.
        /// </summary>
        public ActionResult getImage(int id) {
            VendorBO objVendor = new VendorBO();
            VENDOR vendorget = objVendor.getVendorImage(id);
            if (vendorget.IMAGE == null) {
                return HttpNotFound();
            }
            return File(vendorget.IMAGE, "image/jpg");
        }




        /// <summary>
        /// VB is a branch id, matching the redirects from the add, edit and renew actions.
        /// </summary>
        public ActionResult PrintVendorContract1(int VB) {
            VendorBO objvendor = new VendorBO();
            VENDOR_BRANCH vb = objvendor.GetVendorBranchByID(VB);
            return View(vb);
        }

        /// <summary>
        /// Fills the print view from the request's values alone, without reading the database.
        /// </summary>
        public ActionResult PrintVendorContract(string V_name, string address, System.DateTime st_date, System.DateTime end_date, float Rate_FMan, double ad_amt, float m_waste, int VendorID) {
            ViewBag.Name = V_name;
            ViewBag.Address = address;
            // Dates are built from their parts without zero padding, so month 3 and day 5 come out
            // as year-3-5.
            ViewBag.start_date = st_date.Year + "-" + st_date.Month + "-" + st_date.Day;
            ViewBag.end_date = end_date.Year + "-" + end_date.Month + "-" + end_date.Day;
            ViewBag.rate = Rate_FMan;
            ViewBag.advance = ad_amt;
            // The cheque and advance entries both show ad_amt.
            ViewBag.cheque = ad_amt;
            ViewBag.m_waste = m_waste;
            ViewBag.V_ID = VendorID;
            return View();
        }

        /// <summary>
        /// id here is a branch id, and the edit form's model is the VENDOR_BRANCH.
        /// </summary>
        public ActionResult EditVendor(int id) {
            VendorBO objvendor = new VendorBO();

            return View(objvendor.GetVendorBranchByID(id));
        }

        /// <summary>
        /// Updates an existing branch, its vendor, and the current contract's payment and/or cheque
        /// through one db_dalviDorEntities context. Each SaveChanges commits its own step, in the
        /// order branch, vendor, then payment records.
        /// </summary>
        [HttpPost]
        public ActionResult EditVendor(FormCollection collection, HttpPostedFileBase file) {
            db_dalviDorEntities db = new db_dalviDorEntities();
            VendorBO objVendor = new VendorBO();
            int vendorbranchid = int.Parse(collection["V_BRANCH_ID"]);
            int contract_type = int.Parse(collection["C_Type"]);
            // Find returns null for an unknown V_BRANCH_ID, and the first property assignment
            // below then throws.
            VENDOR_BRANCH vbr = db.VENDOR_BRANCH.Find(vendorbranchid);
            byte[] file_byte = null;
            if (file != null) {
                BinaryReader reader = new BinaryReader(file.InputStream);
                file_byte = reader.ReadBytes(file.ContentLength);
            }
            // Contract type 3 edits only contact, goods, route, rate and waste, and leaves dates
            // and payment records untouched. The posted C_Type chooses the path, but the branch's
            // stored CONTRACT_TYPE is not changed.
            if (contract_type == 3) {
                vbr.PHONE_NO = collection["phone_no"];
                vbr.ADDRESS = collection["Address"];
                vbr.VBNAME = collection["V_Name"];
                vbr.GOODS_ID = int.Parse(collection["Goods_id"]);
                vbr.ROUTE_ID = int.Parse(collection["RouteID"]);
                vbr.RATE_FEMAN = int.Parse(collection["Rate"]);
                vbr.MONTHLY_WASTE = double.Parse(collection["Monthly_waste"]);
                // Marking the entity Modified makes SaveChanges write all of its columns, not only
                // the ones assigned here.
                db.Entry(vbr).State = System.Data.Entity.EntityState.Modified;
                db.SaveChanges();

                // The vendor is found through the branch's VENDOR_ID, so the vendor id is not
                // taken from the form.
                VENDOR ven = db.VENDORs.Find(vbr.VENDOR_ID);
                ven.CNIC = collection["CNIC"];
                // Without a new file the stored image is kept.
                if (file != null) {
                    ven.IMAGE = file_byte;
                }
                db.Entry(ven).State = System.Data.Entity.EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("index");
            } else {
                // The posted pyment_type picks which records of the current contract are edited;
                // the branch's own PYMENT_TYPE is not rewritten.
                int pyment_type = int.Parse(collection["pyment_type"]);
                vbr.END_DATE = DateTime.Parse(collection["end_date"]);
                vbr.START_DATE = DateTime.Parse(collection["start_date"]);
                vbr.PHONE_NO = collection["phone_no"];
                vbr.ADDRESS = collection["Address"];
                vbr.VBNAME = collection["V_Name"];
                vbr.GOODS_ID = int.Parse(collection["Goods_id"]);
                vbr.ROUTE_ID = int.Parse(collection["RouteID"]);
                vbr.RATE_FEMAN = int.Parse(collection["Rate"]);
                vbr.MONTHLY_WASTE = double.Parse(collection["Monthly_waste"]);
                db.Entry(vbr).State = System.Data.Entity.EntityState.Modified;
                db.SaveChanges();

                VENDOR ven = db.VENDORs.Find(vbr.VENDOR_ID);
                ven.CNIC = collection["CNIC"];
                if (file != null) {
                    ven.IMAGE = file_byte;
                }
                db.Entry(ven).State = System.Data.Entity.EntityState.Modified;
                db.SaveChanges();

                if (pyment_type == 1) {
                    // If the current contract has no payment yet, the helper adds one, so moving a
                    // contract to a payment type it did not have still leaves a row to update.
                    PYMENT p = CurrentContractPyment(db, objVendor, vbr);
                    p.ADVANCE_AMOUNT = decimal.Parse(collection["Advance_pyment"]);
                    db.Entry(p).State = System.Data.Entity.EntityState.Modified;
                    db.SaveChanges();
                } else if (pyment_type == 2) {
                    BANK_RECORDS p = CurrentContractCheque(db, objVendor, vbr);
                    p.AMOUNT = decimal.Parse(collection["cheque_Amnt"]);
                    p.CHEQUE_NO = collection["cheque_no"];
                    p.CASH_DATE = DateTime.Parse(collection["cash_date"]);
                    p.BANK_NAME_ID = int.Parse(collection["Bank_ID"]);
                    db.Entry(p).State = System.Data.Entity.EntityState.Modified;
                    db.SaveChanges();
                } else {
                    PYMENT pyment = CurrentContractPyment(db, objVendor, vbr);
                    pyment.ADVANCE_AMOUNT = decimal.Parse(collection["Advance_pyment"]);
                    db.Entry(pyment).State = System.Data.Entity.EntityState.Modified;
                    db.SaveChanges();

                    BANK_RECORDS bk = CurrentContractCheque(db, objVendor, vbr);
                    bk.AMOUNT = decimal.Parse(collection["cheque_Amnt"]);
                    bk.CHEQUE_NO = collection["cheque_no"];
                    bk.CASH_DATE = DateTime.Parse(collection["cash_date"]);
                    bk.BANK_NAME_ID = int.Parse(collection["Bank_ID"]);
                    db.Entry(bk).State = System.Data.Entity.EntityState.Modified;
                    db.SaveChanges();
                }
                return RedirectToAction("PrintVendorContract1", new { VB = vendorbranchid });
            }
        }




        // The payment of the branch's current contract; one is added when that contract has none.
        static PYMENT CurrentContractPyment(db_dalviDorEntities db, VendorBO objVendor, VENDOR_BRANCH vbr) {
            // The lookup matches on branch id and the branch's CONTRACT_NO, so records from
            // earlier contracts are ignored. When none is found, the right side of ?? adds a
            // payment with BANK_ID -1, HEAD_NAME_ID 1 and no amount. It then reloads that payment
            // by PYMENT_ID through db, so the caller can change it and save it with db.Entry.
            return db.PYMENTs.Where(pm => pm.V_BRANCH_ID == vbr.VENDOR_BRANCH_ID && pm.CONTRACT_NO == vbr.CONTRACT_NO).FirstOrDefault()
                ?? db.PYMENTs.Find(objVendor.AddnewPyment(new PYMENT { VENDOR_ID = vbr.VENDOR_ID, V_BRANCH_ID = vbr.VENDOR_BRANCH_ID, CONTRACT_NO = vbr.CONTRACT_NO, BANK_ID = -1, HEAD_NAME_ID = 1, TRANS_DATE = DateTime.Now }).PYMENT_ID);
        }

        // The cheque of the branch's current contract; one is added when that contract has none.
        static BANK_RECORDS CurrentContractCheque(db_dalviDorEntities db, VendorBO objVendor, VENDOR_BRANCH vbr) {
            // Uses the same branch-and-contract match as the payment helper. The added cheque has
            // only owner, contract, issue time and Active status, and the id AddnewBank returns is
            // used directly to reload it through db.
            return db.BANK_RECORDS.Where(br => br.V_BRANCH_ID == vbr.VENDOR_BRANCH_ID && br.CONTRACT_NO == vbr.CONTRACT_NO).FirstOrDefault()
                ?? db.BANK_RECORDS.Find(objVendor.AddnewBank(new BANK_RECORDS { VANDOR_ID = vbr.VENDOR_ID, V_BRANCH_ID = vbr.VENDOR_BRANCH_ID, CONTRACT_NO = vbr.CONTRACT_NO, ISSUE_DATE = DateTime.Now, STATUS = (int)ChequeStatus.Active }));
        }

        /// <summary>
        /// Shows the renewal form with the branch's outstanding balance, computed as total debit
        /// minus total credit from BankBO. For example, debits of 5000 against credits of 3200 put
        /// 1800 in ViewBag.PreviousBalance.
        /// </summary>
        public ActionResult RenewContract(int id) {
            VendorBO objvendor = new VendorBO();
            BankBO objBankBO = new BankBO();
            VendorCreditDebitCM c = objBankBO.GetTotlCrditAndDbitbyVendorBrchID(id);

            ViewBag.PreviousBalance = c.TotalDebit - c.Totalcredit;
            return View(objvendor.GetVendorBranchByID(id));
        }

        /// <summary>
        /// Starts the next contract of an existing branch in one transaction. It copies the current
        /// terms into an OLD_CONTRACT row, rewrites the branch with the posted terms and a
        /// CONTRACT_NO one higher, updates the vendor's CNIC and image, and adds the new contract's
        /// payment and/or cheque.
        /// </summary>
        [HttpPost]
        public ActionResult RenewContract(FormCollection collection, HttpPostedFileBase file) {
            DbContextTransaction transaction = null;
            try {
                VendorBO objVendor = new VendorBO();
                transaction = objVendor.BeginTransaction();
                BANK_RECORDS br = new BANK_RECORDS();
                PYMENT p = new PYMENT();
                OLD_CONTRACT o = new OLD_CONTRACT();
                VENDOR_BRANCH vbr = new VENDOR_BRANCH();
                int vendorbranchid = int.Parse(collection["V_Branch_ID"]);
                // The old branch is read before anything changes, so its terms, including
                // CONTRACT_NO, can be archived and used to number the new contract.
                VENDOR_BRANCH old_vebr = objVendor.GetVendorBranchByID(vendorbranchid);
                o.VB_ID = old_vebr.VENDOR_BRANCH_ID;
                o.V_ID = old_vebr.VENDOR_ID;
                o.MONTHLY_WASTE = old_vebr.MONTHLY_WASTE;
                o.RATE_FE_MAN = old_vebr.RATE_FEMAN;
                o.CONTRACT_NO = old_vebr.CONTRACT_NO;
                o.CONTRACT_DATE = old_vebr.CONTRACT_DATE;
                o.CONTRACT_TYPL = old_vebr.CONTRACT_TYPE;
                o.PREVIOUS_BALANCE = old_vebr.PREVIOUS_BALANCE;
                o.PYMENT_TYPE = old_vebr.PYMENT_TYPE;
                // Start and end dates are archived only when the old contract was not type 3,
                // matching the create paths, which set no dates for type 3.
                if (old_vebr.CONTRACT_TYPE != 3) {
                    o.START_DATE = old_vebr.START_DATE;
                    o.END_DATE = old_vebr.END_DATE;
                }
                objVendor.AddOldContract(o);
                int contract_type = int.Parse(collection["C_Type"]);
                byte[] file_byte = null;
                if (file != null) {
                    BinaryReader reader = new BinaryReader(file.InputStream);
                    file_byte = reader.ReadBytes(file.ContentLength);
                }




                if (contract_type == 3) {
                    vbr.VENDOR_BRANCH_ID = vendorbranchid;
                    vbr.PHONE_NO = collection["phone_no"];
                    vbr.ADDRESS = collection["Address"];
                    vbr.VBNAME = collection["V_Name"];
                    vbr.GOODS_ID = int.Parse(collection["Goods_id"]);
                    vbr.ROUTE_ID = int.Parse(collection["RouteID"]);
                    vbr.RATE_FEMAN = int.Parse(collection["Rate"]);
                    vbr.MONTHLY_WASTE = double.Parse(collection["Monthly_waste"]);
                    vbr.CONTRACT_TYPE = contract_type;
                    vbr.PREVIOUS_BALANCE = decimal.Parse(collection["PreviousBalance"]);
                    vbr.CONTRACT_DATE = DateTime.Parse(collection["Contract_date"]);
                    // The new contract number is the archived one plus one, so renewing contract 2
                    // produces contract 3, which EditVendor's lookups then match.
                    vbr.CONTRACT_NO = old_vebr.CONTRACT_NO + 1;

                    // vbr is a fresh object holding only the id and the posted fields.
                    // UpdateVendor_Branch also receives the contract type and returns the stored
                    // branch, whose VENDOR_ID identifies the vendor to update.
                    VENDOR_BRANCH v_branch = objVendor.UpdateVendor_Branch(vbr, contract_type);

                    VENDOR ven = new VENDOR();
                    ven.VENDOR_ID = (int)v_branch.VENDOR_ID; 
                    ven.CNIC = collection["CNIC"];

                    if (file != null) {
                        ven.IMAGE = file_byte;
                    }
                    objVendor.UpdateVendor(ven);
                    transaction.Commit();


                    return RedirectToAction("index");

                } else {
                    int pyment_type = int.Parse(collection["pyment_type"]);

                    vbr.VENDOR_BRANCH_ID = vendorbranchid;
                    vbr.PHONE_NO = collection["phone_no"];
                    vbr.ADDRESS = collection["Address"];
                    vbr.VBNAME = collection["V_Name"];
                    vbr.GOODS_ID = int.Parse(collection["Goods_id"]);
                    vbr.ROUTE_ID = int.Parse(collection["RouteID"]);
                    if (collection["Rate"] != "") {
                        vbr.RATE_FEMAN = int.Parse(collection["Rate"]);
                    } else {
                        vbr.RATE_FEMAN = 0;
                    }
                    if (collection["Monthly_waste"] != "") {
                        vbr.MONTHLY_WASTE = double.Parse(collection["Monthly_waste"]);
                    } else {
                        vbr.MONTHLY_WASTE = 0;
                    }
                    if (collection["start_date"] != "") {
                        vbr.START_DATE = DateTime.Parse(collection["start_date"]);
                    }
                    vbr.END_DATE = DateTime.Parse(collection["end_date"]);
                    // When a start_date field is present, payment types other than 2 use the
                    // posted Contract_date. Type 2, or a form with no start_date field, falls back
                    // to start_date, which then must parse.
                    if (pyment_type != 2 && (collection["start_date"] != null)) {
                        vbr.CONTRACT_DATE = DateTime.Parse(collection["Contract_date"]);
                    } else {
                        vbr.CONTRACT_DATE = DateTime.Parse(collection["start_date"]);
                    }

                    // PreviousBalance is taken as posted, not recomputed here.
                    vbr.PREVIOUS_BALANCE = decimal.Parse(collection["PreviousBalance"]);

                    vbr.PYMENT_TYPE = pyment_type;
                    vbr.CONTRACT_TYPE = contract_type;
                    vbr.CONTRACT_NO = old_vebr.CONTRACT_NO + 1;

                    VENDOR_BRANCH v_branch = objVendor.UpdateVendor_Branch(vbr, contract_type);
                    VENDOR ven = new VENDOR();

                    ven.VENDOR_ID = (int)v_branch.VENDOR_ID;

                    ven.CNIC = collection["CNIC"];

                    if (file != null) {
                        ven.IMAGE = file_byte;
                    }
                    objVendor.UpdateVendor(ven);

                    if (pyment_type == 1) {

                        p.ADVANCE_AMOUNT = decimal.Parse(collection["Advance_pyment"]);
                        p.HEAD_NAME_ID = 1;
                        p.VENDOR_ID = ven.VENDOR_ID;
                        p.V_BRANCH_ID = vendorbranchid;
                        p.BANK_ID = -1;
                        // Records take CONTRACT_NO from the returned branch so they belong to the
                        // new contract, not the archived one. IS_ACTIVE is set on them only on
                        // this renewal path.
                        p.CONTRACT_NO = v_branch.CONTRACT_NO;
                        p.IS_ACTIVE = true;
                        p.TRANS_DATE = DateTime.Parse(collection["Pyment_Date"]);

                        objVendor.AddnewPyment(p);
                    } else if (pyment_type == 2) {
                        br.VANDOR_ID = ven.VENDOR_ID;
                        br.V_BRANCH_ID = vendorbranchid;
                        br.AMOUNT = decimal.Parse(collection["cheque_Amnt"]);
                        // Unlike the create paths, the cheque's issue date here comes from the
                        // posted issue_date.
                        br.ISSUE_DATE = DateTime.Parse(collection["issue_date"]);
                        br.CHEQUE_NO = collection["cheque_no"];
                        br.CASH_DATE = DateTime.Parse(collection["cash_date"]);
                        br.BANK_NAME_ID = int.Parse(collection["Bank_ID"]);
                        br.STATUS = (int)ChequeStatus.Active;
                        br.CONTRACT_NO = v_branch.CONTRACT_NO;
                        br.IS_ACTIVE = true;
                        objVendor.AddnewBank(br);
                    } else {
                        br.VANDOR_ID = ven.VENDOR_ID;
                        br.V_BRANCH_ID = vendorbranchid;
                        br.AMOUNT = decimal.Parse(collection["cheque_Amnt"]);
                        br.ISSUE_DATE = DateTime.Parse(collection["issue_date"]);
                        br.CHEQUE_NO = collection["cheque_no"];
                        br.CASH_DATE = DateTime.Parse(collection["cash_date"]);
                        br.BANK_NAME_ID = int.Parse(collection["Bank_ID"]);
                        br.STATUS = (int)ChequeStatus.Active;
                        br.IS_ACTIVE = true;
                        br.CONTRACT_NO = v_branch.CONTRACT_NO;
                        // The cheque is added before the payment so its id can become the
                        // payment's BANK_ID.
                        int banck_record = objVendor.AddnewBank(br);

                        p.ADVANCE_AMOUNT = decimal.Parse(collection["Advance_pyment"]);
                        p.HEAD_NAME_ID = 1;
                        p.VENDOR_ID = ven.VENDOR_ID;
                        p.V_BRANCH_ID = vendorbranchid;
                        p.BANK_ID = banck_record;
                        p.TRANS_DATE = DateTime.Parse(collection["Pyment_Date"]);
                        p.IS_ACTIVE = true;
                        p.CONTRACT_NO = v_branch.CONTRACT_NO;
                        p = objVendor.AddnewPyment(p);

                    }
                    transaction.Commit();
                    return RedirectToAction("PrintVendorContract1", new { VB = vendorbranchid });

                }


            } catch (Exception) {
                if (transaction != null) {
                    transaction.Dispose();
                }
                return View();
            }

        }

        public ActionResult DisableVendor() {
            VendorBO objVendor = new VendorBO();

            return View(objVendor.GetAllVendors());
        }

        [HttpPost]
        public ActionResult DisableVendor(int id, FormCollection collection) {
            try {

                return RedirectToAction("Index");

            } catch {
                return View();
            }
        }

        /// <summary>
        /// Lists the branches still marked active, as the candidates for deactivation.
        /// </summary>
        public ActionResult DeactiveVendors() {
            db_dalviDorEntities db = new db_dalviDorEntities();
            List<VENDOR_BRANCH> DeactiveVendor = db.VENDOR_BRANCH.Where(x => x.IS_ACTIVE == true).ToList();
            return View(DeactiveVendor);
        }

        /// <summary>
        /// Deactivates each active branch whose key appears in the posted form. The key is the
        /// branch name followed by its VENDOR_ID, so a branch named North belonging to vendor 12 is
        /// matched by the key North12.
        /// </summary>
        [HttpPost]
        public ActionResult DeactiveVendors(FormCollection collection) {
            db_dalviDorEntities db = new db_dalviDorEntities();
            List<VENDOR_BRANCH> DeactiveVendor = db.VENDOR_BRANCH.Where(x => x.IS_ACTIVE == true).ToList();

            foreach (VENDOR_BRANCH vb in DeactiveVendor) {
                if (Request.Form[vb.VBNAME + vb.VENDOR_ID] != null) {
                    // A value that is present must parse as an integer, or the request fails
                    // before any change is saved.
                    int t = int.Parse(Request.Form[vb.VBNAME + vb.VENDOR_ID]);

                    vb.IS_ACTIVE = false;
                }
            }
            // One SaveChanges after the loop writes every deactivation together, then control goes
            // to the Setting controller's Index.
            db.SaveChanges();
            return RedirectToAction("Index", "Setting");
        }
    }
}
