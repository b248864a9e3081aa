using System;
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;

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
            throw new NotImplementedException();
        }

        public List<MAIN_STOCK> getMainStock()
        {
            throw new NotImplementedException();
        }

        public MAIN_STOCK GetmainStockByID(int id)
        {
            throw new NotImplementedException();
        }

        public void AddnewMainStock(int stationaryId, int endSerial)
        {
            throw new NotImplementedException();
        }

        public bool AddnewStock(int startSerial, int endSerial, int stationaryId)
        {
            throw new NotImplementedException();
        }

        public List<ST_ISSUE_STOCK> getISSueStock()
        {
            throw new NotImplementedException();
        }

        public List<VENDOR_ROUTE_ENTRY> GetAllUsedSlipdsByISSueID(int issueId)
        {
            return db.VENDOR_ROUTE_ENTRY.Where(x => x.ISSUE_ST_ID == issueId && x.SLIP_NO != -1).OrderBy(x => x.SLIP_NO).ToList();
        }

        public ST_ISSUE_STOCK getStationaryByID(int issueStId)
        {
            throw new NotImplementedException();
        }

        public bool AddIssueStockByStockID(int issueType, long endSerial, int routeId)
        {
            throw new NotImplementedException();
        }

        public void CancelSlips(string[] slips, int issueId)
        {
            throw new NotImplementedException();
        }
    }
}
