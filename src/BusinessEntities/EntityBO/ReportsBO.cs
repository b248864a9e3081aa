/*
 * Supplies report lists: a branch's vendor rows or a route's entries within a whole-day period, a
 * route's branches by name, and cheques split by status. Each method applies a coarse filter in
 * the database query and then finishes filtering in memory, where related rows are read through
 * lazy-loaded navigation properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessEntities.EnumClasses;
using DATAMODEL;

namespace BusinessEntities.EntityBO
{
    public class ReportsBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        // Whole days: the end date counts up to its midnight.
        static bool InPeriod(ROUTE_ENTREES entry, DateTime startDate, DateTime endDate)
        {
            // A null entry or a null ENTRY_DATE fails the test, so such rows drop out of every
            // report.
            return entry != null && entry.ENTRY_DATE >= startDate.Date && entry.ENTRY_DATE < endDate.Date.AddDays(1);
        }

        public List<VENDOR_ROUTE_ENTRY> GetVendorReports(int vBranchId, DateTime startDate, DateTime endDate)
        {
            // The period test needs the related route entry, so it runs after ToList; ordering by
            // its date afterwards works because every row left has an entry.
            return db.VENDOR_ROUTE_ENTRY.Where(v => v.V_BRANCH_ID == vBranchId).ToList()
                .Where(v => InPeriod(v.ROUTE_ENTREES, startDate, endDate)).OrderBy(v => v.ROUTE_ENTREES.ENTRY_DATE).ToList();
        }

        public List<ROUTE_ENTREES> GetRouteReports(int routeId, DateTime startDate, DateTime endDate)
        {
            return db.ROUTE_ENTREES.Where(r => r.ROUTE_ID == routeId).ToList()
                .Where(r => InPeriod(r, startDate, endDate)).OrderBy(r => r.ENTRY_DATE).ToList();
        }

        public List<VENDOR_BRANCH> GetLeavesReport(int routeId)
        {
            return db.VENDOR_BRANCH.Where(b => b.ROUTE_ID == routeId).OrderBy(b => b.VBNAME).ToList();
        }

        // Cheques of one status, on the given route's branches (-1: all routes), by cash date.
        List<BANK_RECORDS> Cheques(int routeId, ChequeStatus status)
        {
            int s = (int)status;
            // Status is matched in the query; the route test reads each cheque's branch in memory,
            // and cheques with no branch appear only when -1 is passed.
            return db.BANK_RECORDS.Where(b => b.STATUS == s).OrderBy(b => b.CASH_DATE).ToList()
                .Where(b => routeId == -1 || (b.VENDOR_BRANCH != null && b.VENDOR_BRANCH.ROUTE_ID == routeId)).ToList();
        }

        public List<BANK_RECORDS> getCancelcheques(int routeId)
        {
            return Cheques(routeId, ChequeStatus.Cancelled);
        }

        public List<BANK_RECORDS> getDuecheques(int routeId)
        {
            // An active cheque with no cash date fails the < test, so it is listed as due and
            // never as paid.
            return Cheques(routeId, ChequeStatus.Active).Where(b => !(b.CASH_DATE < DateTime.Today)).ToList();
        }

        public List<BANK_RECORDS> getPaidcheques(int routeId)
        {
            return Cheques(routeId, ChequeStatus.Active).Where(b => b.CASH_DATE < DateTime.Today).ToList();
        }

        public List<BANK_RECORDS> getReplacedcheques(int routeId)
        {
            return Cheques(routeId, ChequeStatus.Replaced);
        }
    }
}
