/*
 * Tracks serial-numbered stationery. MAIN_STOCK holds received ranges per type and ST_ISSUE_STOCK
 * holds ranges issued to routes, whose slips are either used by vendor rows or cancelled. A new
 * issue continues after the highest serial already issued for its type. CancelSlips ends with
 * SerialStockStatusChangedByID, which marks the issue finished once all its serials are accounted
 * for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;

namespace BusinessEntities.EntityBO
{
    public class StationaryBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<ST_ISSUE_STOCK> GetAllIssueStationary(int routeId)
        {
            return db.ST_ISSUE_STOCK.Where(x => x.ROUTE_ID == routeId && x.IS_FINISHED != true).OrderBy(x => x.ST_ISSUE_STK_ID).Take(2).ToList();
        }

        public List<CANCEL_SLIP> GetAllCancelSlipByIssueStkID(int issueId)
        {
            return db.CANCEL_SLIP.Where(x => x.ST_ISSUE_STK_ID == issueId).OrderBy(x => x.CANCEL_NO).ToList();
        }

        public ST_ISSUE_STOCK getIssueStockByID(int id)
        {
            return db.ST_ISSUE_STOCK.Find(id);
        }

        public void SerialStockStatusChangedByID(int id)
        {
            ST_ISSUE_STOCK issue = db.ST_ISSUE_STOCK.Find(id);
            // Ranges are inclusive, so serials 101 to 150 are 50 slips. Used slips count each
            // distinct number once and cancels count per row; at 50 or more, the issue is
            // finished.
            long slips = issue.END_ISSUE_SERIAL.Value - issue.START_ISSUE_SERIAL.Value + 1;
            long done = GetAllUsedSlipdsByISSueID(id).Select(x => x.SLIP_NO).Distinct().Count() + GetAllCancelSlipByIssueStkID(id).Count;
            if (done >= slips)
            {
                issue.IS_FINISHED = true;
                db.SaveChanges();
            }
        }

        public ST_ISSUE_STOCK getIssueStockByDate(DateTime date)
        {
            // The last row in load order whose issue date is on or before the given one; rows
            // without a date never match.
            return db.ST_ISSUE_STOCK.ToList().LastOrDefault(x => x.ISSUE_DATE <= date);
        }

        public List<MAIN_STOCK> getMainStock()
        {
            return db.MAIN_STOCK.OrderBy(x => x.ST_TYPE_ID).ToList();
        }

        public MAIN_STOCK GetmainStockByID(int id)
        {
            return db.MAIN_STOCK.Find(id);
        }

        public void AddnewMainStock(int stationaryId, int endSerial)
        {
            MAIN_STOCK m = db.MAIN_STOCK.Find(stationaryId);
            // Only a larger end is accepted, and not when another range of the type starts at or
            // before it and ends past the old end; m itself never trips this test. With m at 1 to
            // 100 and another range at 150 to 200, 140 is accepted and 160 is silently ignored.
            if (m != null && endSerial > m.END_SERIAL && !db.MAIN_STOCK.ToList().Any(x => x.ST_TYPE_ID == m.ST_TYPE_ID && x.START_SERIAL <= endSerial && x.END_SERIAL > m.END_SERIAL))
            {
                m.END_SERIAL = endSerial;
                db.SaveChanges();
            }
        }

        public bool AddnewStock(int startSerial, int endSerial, int stationaryId)
        {
            // Inclusive ranges overlap when each starts no later than the other ends: with 1 to
            // 100 stored, 100 to 150 is refused and 101 to 150 is added.
            if (endSerial < startSerial || db.MAIN_STOCK.ToList().Any(x => x.ST_TYPE_ID == stationaryId && x.START_SERIAL <= endSerial && x.END_SERIAL >= startSerial))
                return false;
            db.MAIN_STOCK.Add(new MAIN_STOCK { ST_TYPE_ID = stationaryId, START_SERIAL = startSerial, END_SERIAL = endSerial });
            db.SaveChanges();
            return true;
        }

        public List<ST_ISSUE_STOCK> getISSueStock()
        {
            return db.ST_ISSUE_STOCK.ToList();
        }

        public List<VENDOR_ROUTE_ENTRY> GetAllUsedSlipdsByISSueID(int issueId)
        {
            return db.VENDOR_ROUTE_ENTRY.Where(x => x.ISSUE_ST_ID == issueId && x.SLIP_NO != -1).OrderBy(x => x.SLIP_NO).ToList();
        }

        public ST_ISSUE_STOCK getStationaryByID(int issueStId)
        {
            return db.ST_ISSUE_STOCK.Find(issueStId);
        }

        public bool AddIssueStockByStockID(int issueType, long endSerial, int routeId)
        {
            MAIN_STOCK m = db.MAIN_STOCK.ToList().FirstOrDefault(x => x.ST_TYPE_ID == issueType && x.START_SERIAL <= endSerial && x.END_SERIAL >= endSerial);
            // The highest end issued so far for the type, or null when there is none; a null never
            // satisfies the >= test below.
            long? last = db.ST_ISSUE_STOCK.Where(x => x.ST_TYPE_ID == issueType).ToList().Max(x => x.END_ISSUE_SERIAL);
            if (m == null || last >= endSerial)
                return false;
            // Starts after the last issued serial but not before the range start: with range 1 to
            // 500 and 120 issued, ending at 200 issues 121 to 200; with none issued, it starts at
            // 1.
            db.ST_ISSUE_STOCK.Add(new ST_ISSUE_STOCK { ST_TYPE_ID = issueType, ROUTE_ID = routeId, START_ISSUE_SERIAL = Math.Max(m.START_SERIAL.Value, (last ?? 0) + 1), END_ISSUE_SERIAL = endSerial, ISSUE_DATE = DateTime.Today });
            db.SaveChanges();
            return true;
        }

        public void CancelSlips(string[] slips, int issueId)
        {
            ST_ISSUE_STOCK i = db.ST_ISSUE_STOCK.Find(issueId);
            long no;
            foreach (string s in slips)
            {
                if (long.TryParse(s, out no) && no >= i.START_ISSUE_SERIAL && no <= i.END_ISSUE_SERIAL && !GetAllUsedSlipdsByISSueID(issueId).Any(x => x.SLIP_NO == no) && !GetAllCancelSlipByIssueStkID(issueId).Any(x => x.CANCEL_NO == no))
                {
                    db.CANCEL_SLIP.Add(new CANCEL_SLIP { ST_ISSUE_STK_ID = issueId, CANCEL_NO = no });
                    // Saving each cancel at once lets a number repeated later in the same array be
                    // seen as already cancelled and skipped.
                    db.SaveChanges();
                }
            }
            SerialStockStatusChangedByID(issueId);
        }
    }
}
