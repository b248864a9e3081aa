/*
 * Handles route pages and daily route entries. Index lists routes with issue dates, and
 * DailyRouteEntry loads a route's vendors and the serial ranges of up to two stationery issues.
 * CheckSlipsValidation answers a JSON check for one slip, and AddRouteEntries saves a route entry
 * with one vendor row per slip. Both slip checks look a number up in the cancelled-slip and
 * used-slip lists of issue one and, when its ID is not -1, of issue two. AddRouteEntries reads
 * slips, weights and branch IDs as parallel comma-separated fields, where index n in each belongs
 * to the same vendor and a slip of -1 means no slip.
 */
using BusinessEntities.DropDownBO;
using BusinessEntities.EntityBO;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;
using TelnoMex.ActionFilter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace dalviDor.Content
{

    /// <summary>
    /// The session filter attribute applies to every action of this controller.
    /// </summary>
    [UserSessionExpireFilter]
    public class RoutesController : Controller
    {
        public ActionResult menu(){
            return View();
        }
        //
        // GET: /Routes/

        public ActionResult Index()
        {
            // The route list is the view model, and the issue-stock dates from the drop-down
            // helper go to ViewBag.st_issue for the view.
            RouteBO routeBoObject = new RouteBO();
            DropDownBO ddarray = new DropDownBO();

            List<ST_ISSUE_STOCK> issuedates = ddarray.getALLDates();
            ViewBag.st_issue = issuedates;
            return View(routeBoObject.GetAllRoutes());//All Routes
        }

        [HttpPost]
        public ActionResult DailyRouteEntry(int Routeid, FormCollection form)
        {
            VendorBO vendorBoObject = new VendorBO();
            RouteBO routeBoObject = new RouteBO();
            StationaryBO stationaryBoObject = new StationaryBO();

            // Driver_ID and Vehicle_ID are parsed with int.Parse, so a missing or non-numeric form
            // value throws before the view is built.
            ViewBag.DateEntry = DateTime.Parse(form["Entry_date"]);
            ViewBag.Driver_ID = form["Driver_ID"];
            ViewBag.RouteName = routeBoObject.getRouteNameByID(Routeid);
            ViewBag.RouteHead = routeBoObject.GetRouteHeaderByID(Routeid, int.Parse(form["Driver_ID"]), int.Parse(form["Vehicle_ID"]), form["Entry_date"]);//added 25-09-2013
            ViewBag.vehicle_NO = form["Vehicle_ID"];//added 25-09

            // Each issue adds a start/end serial pair to Iss_sr, which has room for two issues:
            // slots 0 and 1 for the first, slots 2 and 3 for the second.
            List<ST_ISSUE_STOCK> issuedates = stationaryBoObject.GetAllIssueStationary(Routeid);

            long[] Iss_sr = new long[4];
            int count = 0;
            foreach (ST_ISSUE_STOCK st in issuedates)
            {
                // count moves by two per issue, so it is 0 on the first issue and 2 on the second,
                // and those issue IDs go to ViewBag.ISSueID1 and ISSueID2.
                if (count == 0)
                    ViewBag.ISSueID1 = st.ST_ISSUE_STK_ID;
                else if (count == 2)
                    ViewBag.ISSueID2 = st.ST_ISSUE_STK_ID;

                Iss_sr[count] = st.START_ISSUE_SERIAL.Value;
                count++;
                Iss_sr[count] = st.END_ISSUE_SERIAL.Value;
                // With a single issue, slots 2 and 3 take its end serial and ISSueID2 becomes -1,
                // the marker the slip checks read as no second issue. Example: one issue 100–149
                // gives Iss_sr = {100, 149, 149, 149}.
                if (issuedates.Count == 1)
                {
                    count++;
                    ViewBag.ISSueID2 = -1;
                    Iss_sr[count] = st.END_ISSUE_SERIAL.Value;
                    count++;
                    Iss_sr[count] = st.END_ISSUE_SERIAL.Value;
                }
                count++;
            }

            ViewBag.Iss_sr = Iss_sr;

            ViewBag.Route_ID = Routeid;

            // The model is the list of vendors on this route.
            return View(vendorBoObject.GetAllVendorsByRouteId(Routeid));//All vendors
        }
        //
        // GET: /Routes/CheckSlipsValidation
        public ActionResult CheckSlipsValidation(string slipno, string Curr_ID, string RouteID, string ISSueID1, string ISSueID2)
        {
            StationaryBO statBOobject = new StationaryBO();
            RouteBO routeBoObject = new RouteBO();

            // The result starts with isExist false and echoes Curr_ID back, so the caller can
            // match the answer to the field it checked. Any match below sets isExist to true.
            var oj = new { isExist = false, CurrID = Curr_ID };
            // A slip of -1 means no slip and is answered as not existing, without any lookup.
            if (int.Parse(slipno) != -1)
            {
                List<CANCEL_SLIP> iss1_1_slipslist = statBOobject.GetAllCancelSlipByIssueStkID(int.Parse(ISSueID1));
                if (iss1_1_slipslist != null)
                {
                    foreach (CANCEL_SLIP entery in iss1_1_slipslist)
                    {
                        // Each list is scanned in full even after a hit, so the result is true if
                        // the slip appears in any list checked.
                        if (entery.CANCEL_NO == int.Parse(slipno) && entery.CANCEL_NO != null)
                        {
                            oj = new { isExist = true, CurrID = Curr_ID };
                        }
                    }
                }

                // The second issue is looked up only when its ID is not -1.
                if (int.Parse(ISSueID2) != -1)
                {
                    List<CANCEL_SLIP> iss2_2_slipslist = statBOobject.GetAllCancelSlipByIssueStkID(int.Parse(ISSueID2));
                    if (iss2_2_slipslist != null)
                    {
                        foreach (CANCEL_SLIP entery in iss2_2_slipslist)
                        {
                            if (entery.CANCEL_NO == int.Parse(slipno) && entery.CANCEL_NO != null)
                            {
                                oj = new { isExist = true, CurrID = Curr_ID };
                            }
                        }
                    }
                }

                // A slip also counts as existing when a saved vendor route entry of the issue
                // already uses it.
                List<VENDOR_ROUTE_ENTRY> iss1_1_enteries = routeBoObject.getAllUsedSlipsByISSueStID(int.Parse(ISSueID1));
                if (iss1_1_enteries != null)
                {
                    foreach (VENDOR_ROUTE_ENTRY entery in iss1_1_enteries)
                    {
                        if (entery.SLIP_NO == int.Parse(slipno) && entery.SLIP_NO != null)
                        {
                            oj = new { isExist = true, CurrID = Curr_ID };
                        }
                    }
                }

                if (int.Parse(ISSueID2) != -1)
                {
                    List<VENDOR_ROUTE_ENTRY> iss2_2_enteries = routeBoObject.getAllUsedSlipsByISSueStID(int.Parse(ISSueID2));
                    if (iss2_2_enteries != null)
                    {
                        foreach (VENDOR_ROUTE_ENTRY entery in iss2_2_enteries)
                        {
                            if (entery.SLIP_NO == int.Parse(slipno) && entery.SLIP_NO != null)
                            {
                                oj = new { isExist = true, CurrID = Curr_ID };
                            }
                        }
                    }
                }
            }

            return Json(oj, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// This is the batch form of the slip check. It returns true if any number in slipslist is
        /// a used or cancelled slip of issue one, or of issue two when ISSueID2 is not -1.
        /// </summary>
        private bool CheckAllSlipsValidation(List<long> slipslist, int RouteID, int ISSueID1, int ISSueID2)
        {
            StationaryBO statBOobject = new StationaryBO();
            RouteBO routeBoObject = new RouteBO();

            List<CANCEL_SLIP> iss1_1_slipslist = statBOobject.GetAllCancelSlipByIssueStkID(ISSueID1);
            List<VENDOR_ROUTE_ENTRY> iss1_1_enteries = routeBoObject.getAllUsedSlipsByISSueStID(ISSueID1);

            // The join keeps only entries whose slip number appears in slipslist, so a non-empty
            // result means at least one submitted slip is already taken.
            List<VENDOR_ROUTE_ENTRY> iss1EntList = iss1_1_enteries.Join

                       (slipslist, up => up.SLIP_NO.Value, id => id, (up, id) => up).ToList();

            List<CANCEL_SLIP> iss1SlpList = iss1_1_slipslist.Join

                        (slipslist, up => up.CANCEL_NO, id => id, (up, id) => up).ToList();

            // Issue one is decided first, and the lookups for issue two run only when issue one
            // has no conflict.
            if (iss1EntList.Count != 0 || iss1SlpList.Count != 0)
            {
                return true;
            }
            if (ISSueID2 != -1)
            {
                List<CANCEL_SLIP> iss2_2_slipslist = statBOobject.GetAllCancelSlipByIssueStkID(ISSueID2);
                List<VENDOR_ROUTE_ENTRY> iss2_2_enteries = routeBoObject.getAllUsedSlipsByISSueStID(ISSueID2);
                List<CANCEL_SLIP> iss2SlpList = iss2_2_slipslist.Join

                            (slipslist, up => up.CANCEL_NO, id => id, (up, id) => up).ToList();

                List<VENDOR_ROUTE_ENTRY> iss2EntList = iss2_2_enteries.Join

                            (slipslist, up => up.SLIP_NO.Value, id => id, (up, id) => up).ToList();
                if (iss2SlpList.Count != 0 || iss2EntList.Count != 0)
                {
                    return true;
                }

            }
            return false;
        }

        [HttpPost]
        public ActionResult AddRouteEntries(FormCollection form)
        {
            // This stays 0 until the route entry header is saved, which tells the catch block
            // whether there is a header to delete.
            int routeEntryID = 0;
            RouteEntriesBO routeEntriesBoObject = new RouteEntriesBO();
            try
            {
                StationaryBO statBOobject = new StationaryBO();
                ROUTE_ENTREES objRouteEntry = new ROUTE_ENTREES();
                VendorBO vendorBoObject = new VendorBO();
                // An issueID2 of -1 means there is no second issue, as in the slip checks.
                int Iss_ID1 = int.Parse(form["issueID1"]);//Day 1
                int Iss_ID2 = int.Parse(form["issueID2"]);//Day 2
                ST_ISSUE_STOCK Iss_1 = statBOobject.getIssueStockByID(Iss_ID1);
                ST_ISSUE_STOCK Iss_2 = statBOobject.getIssueStockByID(Iss_ID2);


                // slipno holds one comma-separated slip per vendor row, and -1 marks a row with no
                // slip.
                string[] tempslips = form["slipno"].Split(',');

                List<long> slipslist = tempslips.Select(long.Parse).ToList();

                // The -1 placeholders are removed before the batch check. If any real slip is
                // already used or cancelled, nothing is saved and a plain text message is
                // returned.
                if (CheckAllSlipsValidation(slipslist.Where(x => x != -1).ToList(), Iss_1.ROUTE_ID.Value, Iss_ID1, Iss_ID2))
                {
                    return Content("Route Entry Cannot Submit Becasue Some of Slip Numbers Already Used.");
                }
                else
                {

                    // The header starts unverified and takes its route from issue one.
                    objRouteEntry.IS_VERIFY = false;
                    objRouteEntry.ROUTE_ID = Iss_1.ROUTE_ID;
                    objRouteEntry.Machine_W = double.Parse(form["machine_weight"]);
                    objRouteEntry.VEHICLE_ID = int.Parse(form["Vehicle_ID"]);//added 25-09
                    objRouteEntry.DRIVER_ID = int.Parse(form["Driver_ID"]);
                    objRouteEntry.ENTRY_DATE = DateTime.Parse(form["DateEntry"]);
                    string[] str_VendorWeight = form["V_Weight"].Split(',');
                    double temp_tot_weight = 0.0d;
                    // The total sums only rows with a real slip. Example: slips 101,-1,102 with
                    // weights 10,5,7 give TOTAL_W 17. The loop runs over the weights but indexes
                    // tempslips, so both fields need the same count.
                    for (int n = 0; n < str_VendorWeight.Length; n++)
                    {
                        if (int.Parse(tempslips[n]) != -1)
                        {
                            temp_tot_weight += double.Parse(str_VendorWeight[n]);
                        }
                    }
                    objRouteEntry.TOTAL_W = temp_tot_weight;

                    // The header is saved first because each vendor row needs its generated ID in
                    // R_ENTRY_ID.
                    ROUTE_ENTREES RouteEntryObj = routeEntriesBoObject.AddRouteEntry(objRouteEntry);
                    routeEntryID = RouteEntryObj.ID;
                    string[] str_Branches_ID = form["V_BranchID"].Split(',');
                    string[] str_Remarkss = form["Remarks"].Split(',');
                    List<VENDOR_ROUTE_ENTRY> ListOfVENDOR_ROUTE_ENTRY = new List<VENDOR_ROUTE_ENTRY>();


                    if (RouteEntryObj != null)
                    {
                        for (int n = 0; n < str_VendorWeight.Length; n++)
                        {
                            VENDOR_ROUTE_ENTRY obj_VENDOR_ROUTE_ENTRY = new VENDOR_ROUTE_ENTRY();
                            // A slip within issue one's START_ISSUE_SERIAL..END_ISSUE_SERIAL
                            // range, or -1, is booked to issue one, and any other slip goes to
                            // issue two. Example: with issue one 100–149, slip 160 goes to
                            // Iss_ID2.
                            if (
                                (int.Parse(tempslips[n]) >= Iss_1.START_ISSUE_SERIAL && int.Parse(tempslips[n]) <= Iss_1.END_ISSUE_SERIAL)
                                ||
                                int.Parse(tempslips[n]) == -1
                                )
                            {
                                obj_VENDOR_ROUTE_ENTRY.ISSUE_ST_ID = Iss_ID1;
                            }
                            else
                            {
                                obj_VENDOR_ROUTE_ENTRY.ISSUE_ST_ID = Iss_ID2;
                            }


                            obj_VENDOR_ROUTE_ENTRY.IS_VERIFY = false;
                            obj_VENDOR_ROUTE_ENTRY.R_ENTRY_ID = RouteEntryObj.ID;
                            obj_VENDOR_ROUTE_ENTRY.SLIP_NO = int.Parse(tempslips[n]);
                            // Rows without a slip are still stored with weight 0, so every posted
                            // vendor gets a row.
                            if (obj_VENDOR_ROUTE_ENTRY.SLIP_NO == -1)
                            {
                                obj_VENDOR_ROUTE_ENTRY.V_WEIGHT = 0;
                            }
                            else
                            {
                                obj_VENDOR_ROUTE_ENTRY.V_WEIGHT = double.Parse(str_VendorWeight[n]);
                            }

                            obj_VENDOR_ROUTE_ENTRY.V_BRANCH_ID = int.Parse(str_Branches_ID[n]);
                            // The contract number and rate are looked up per branch ID at save
                            // time and stored on the row.
                            obj_VENDOR_ROUTE_ENTRY.CONTRACT_NO = VendorBO.GetVendorContractNoBYVBID(int.Parse(str_Branches_ID[n]));
                            obj_VENDOR_ROUTE_ENTRY.RATE = vendorBoObject.GetVnedorRateByID(obj_VENDOR_ROUTE_ENTRY.V_BRANCH_ID.Value);
                            ListOfVENDOR_ROUTE_ENTRY.Add(obj_VENDOR_ROUTE_ENTRY);
                        }
                    }
                    // insert status

                    bool status = routeEntriesBoObject.AddVENDOR_ROUTE_ENTRY(ListOfVENDOR_ROUTE_ENTRY);
                    // If the vendor rows fail to save, the header saved above is deleted so it is
                    // not left without rows, and a not-found result is returned.
                    if (!status)
                    { routeEntriesBoObject.DeleteRouteEntry(RouteEntryObj.ID); return HttpNotFound(); }
                    // After a successful save, the status of issue one is changed, and that of
                    // issue two as well unless its ID is -1.
                    statBOobject.SerialStockStatusChangedByID(Iss_1.ST_ISSUE_STK_ID);
                    if (Iss_ID2 != -1)
                    {
                        statBOobject.SerialStockStatusChangedByID(Iss_ID2);
                    }
                }
            }
            catch (Exception)
            {
                // On any exception in parsing or saving, the header is deleted if one was created,
                // and a not-found result is returned. The exception itself is not passed on.
                if (routeEntryID != 0)
                {
                    routeEntriesBoObject.DeleteRouteEntry(routeEntryID);
                }
                return HttpNotFound();
            }
            // On success the browser is sent back to the route list.
            return RedirectToAction("index");
        }




        //For All Vendors
        public ActionResult RouteVendorsList(int Routeid = 1)
        {
            // Routeid falls back to 1 when the request does not supply it.
            VendorBO vendorBoObject = new VendorBO();
            return View(vendorBoObject.GetAllVendorsByRouteId(Routeid));//All vendors
        }

        public ActionResult AddNewRoute()
        {
            return View();
        } 

       
        [HttpPost]
        public ActionResult AddNewRoute(FormCollection collection)
        {
            try
            {
                // The route is saved under the posted route_name.
                string name = collection["route_name"];
                RouteBO objRoute = new RouteBO();
                objRoute.AddRoutes(name);
                return RedirectToAction("Index");
            }
            catch
            {
                // On any exception the empty form view is shown again.
                return View();
            }
        }
        //
        // GET: /Routes/Edit/5
 
        public ActionResult Edit(int id)
        {
            return View();
        }

        //
        // POST: /Routes/Edit/5

        [HttpPost]
        public ActionResult Edit(int id, FormCollection collection)
        {
            try
            {
                return RedirectToAction("Index");
            }
            catch
            {
                return View();
            }
        }

        //
        // GET: /Routes/Delete/5
 
        public ActionResult Delete(int id)
        {
            return View();
        }

        //
        // POST: /Routes/Delete/5

        [HttpPost]
        public ActionResult Delete(int id, FormCollection collection)
        {
            try
            {
                return RedirectToAction("Index");
            }
            catch
            {
                return View();
            }
        }
    }
}
