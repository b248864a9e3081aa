using System;
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;

namespace BusinessEntities.EntityBO
{
    public class Ledger
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<VLedgerCM> GetRouteLedgersByID(int routeId, DateTime startDate, DateTime endDate)
        {
            throw new NotImplementedException();
        }

        public VLedgerCM GetVendorLedgerByID(int vBranchId, DateTime startDate, DateTime endDate)
        {
            throw new NotImplementedException();
        }
    }
}
