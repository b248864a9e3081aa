/*
 * Reads route entries and their per-branch vendor rows, lets weights and rates be corrected, and
 * marks entries verified. Everything goes through one context, so rows fetched here stay tracked
 * and a later SaveChanges on it writes any edits made to them. Verification flags a route entry
 * and all its vendor rows in one save. Rate changes go through SetRate, with a predicate choosing
 * the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;

namespace BusinessEntities.EntityBO
{
    public class EditListBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<ROUTE_ENTREES> getAllRouteEntries()
        {
            // The != true test keeps rows whose IS_VERIFY is false or null.
            return db.ROUTE_ENTREES.Where(x => x.IS_VERIFY != true).OrderBy(x => x.ENTRY_DATE).ToList();
        }

        public List<VENDOR_ROUTE_ENTRY> getAllVendorRouteEntries(int routeEntryId)
        {
            return db.VENDOR_ROUTE_ENTRY.Where(x => x.R_ENTRY_ID == routeEntryId).OrderBy(x => x.R_ENTRY_V_BRANCH_ID).ToList();
        }

        public List<ROUTE_ENTREES> getAllVerifiedRouteEntries()
        {
            return db.ROUTE_ENTREES.Where(x => x.IS_VERIFY == true).OrderBy(x => x.ENTRY_DATE).ToList();
        }

        public List<VENDOR_ROUTE_ENTRY> getAllVerifiedVendorRouteEntries(int routeEntryId)
        {
            return db.VENDOR_ROUTE_ENTRY.Where(x => x.R_ENTRY_ID == routeEntryId && x.IS_VERIFY == true).OrderBy(x => x.R_ENTRY_V_BRANCH_ID).ToList();
        }

        public void EditRouteEntry(double machineW, int routeEntryId)
        {
            ROUTE_ENTREES entry = db.ROUTE_ENTREES.Find(routeEntryId);
            entry.Machine_W = machineW;
            db.SaveChanges();
        }

        /// <summary>
        /// An unknown id saves nothing and returns null; otherwise the returned row already carries
        /// both new weights.
        /// </summary>
        public ROUTE_ENTREES EditVendorEntry(double vendorWeightTotal, double machineW, int routeEntryId)
        {
            ROUTE_ENTREES entry = db.ROUTE_ENTREES.Find(routeEntryId);
            if (entry != null)
            {
                entry.Machine_W = machineW;
                entry.TOTAL_W = vendorWeightTotal;
                db.SaveChanges();
            }
            return entry;
        }

        public void EditAllVendorRouteEntry(int rEntryVBranchId, double weight)
        {
            db.VENDOR_ROUTE_ENTRY.Find(rEntryVBranchId).V_WEIGHT = weight;
            db.SaveChanges();
        }

        public void OKVendorEntriesBYRouteEntryID(int routeEntryId)
        {
            db.ROUTE_ENTREES.Find(routeEntryId).IS_VERIFY = true;
            // These vendor rows come back tracked by the same context, so setting the flag in
            // memory is enough for the single SaveChanges below to write them together with the
            // route entry.
            getAllVendorRouteEntries(routeEntryId).ForEach(x => x.IS_VERIFY = true);
            db.SaveChanges();
        }

        public bool ChangeVendorRate(DateTime startDate, DateTime endDate, int vBranchId, double rate)
        {
            return SetRate(startDate, endDate, x => x.V_BRANCH_ID == vBranchId, rate);
        }

        public bool ChangeRouteRate(DateTime startDate, DateTime endDate, int routeId, double rate)
        {
            return SetRate(startDate, endDate, x => x.VENDOR_BRANCH != null && x.VENDOR_BRANCH.ROUTE_ID == routeId, rate);
        }

        // Sets the rate on the chosen vendor rows whose entry falls within the period (whole days); false when none did.
        private bool SetRate(DateTime startDate, DateTime endDate, Func<VENDOR_ROUTE_ENTRY, bool> chosen, double rate)
        {
            // Both tables are loaded before filtering because chosen is a plain delegate that the
            // database query cannot run. With start on the 1st and end on the 3rd, an entry at
            // 23:30 on the 3rd counts and one at 00:00 on the 4th does not; entries with no date
            // never match.
            List<int> entryIds = db.ROUTE_ENTREES.ToList()
                .Where(x => x.ENTRY_DATE >= startDate.Date && x.ENTRY_DATE < endDate.Date.AddDays(1)).Select(x => x.ID).ToList();
            // A vendor row with no route entry id is tested as id 0.
            List<VENDOR_ROUTE_ENTRY> rows = db.VENDOR_ROUTE_ENTRY.ToList()
                .Where(x => entryIds.Contains(x.R_ENTRY_ID ?? 0) && chosen(x)).ToList();
            rows.ForEach(x => x.RATE = rate);
            db.SaveChanges();
            return rows.Count > 0;
        }
    }
}
