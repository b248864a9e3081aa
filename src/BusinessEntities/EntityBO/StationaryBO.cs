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
            throw new NotImplementedException();
        }

        public List<CANCEL_SLIP> GetAllCancelSlipByIssueStkID(int issueId)
        {
            throw new NotImplementedException();
        }

        public ST_ISSUE_STOCK getIssueStockByID(int id)
        {
            throw new NotImplementedException();
        }

        public void SerialStockStatusChangedByID(int id)
        {
            throw new NotImplementedException();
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
            throw new NotImplementedException();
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
