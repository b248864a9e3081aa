using System;
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;

namespace BusinessEntities.EntityBO
{
    public class ReportsBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<VENDOR_ROUTE_ENTRY> GetVendorReports(int vBranchId, DateTime startDate, DateTime endDate)
        {
            throw new NotImplementedException();
        }

        public List<ROUTE_ENTREES> GetRouteReports(int routeId, DateTime startDate, DateTime endDate)
        {
            throw new NotImplementedException();
        }

        public List<VENDOR_BRANCH> GetLeavesReport(int routeId)
        {
            throw new NotImplementedException();
        }

        public List<BANK_RECORDS> getCancelcheques(int routeId)
        {
            throw new NotImplementedException();
        }

        public List<BANK_RECORDS> getDuecheques(int routeId)
        {
            throw new NotImplementedException();
        }

        public List<BANK_RECORDS> getPaidcheques(int routeId)
        {
            throw new NotImplementedException();
        }

        public List<BANK_RECORDS> getReplacedcheques(int routeId)
        {
            throw new NotImplementedException();
        }
    }
}
