using System;
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;

namespace BusinessEntities.EntityBO
{
    public class EditListBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<ROUTE_ENTREES> getAllRouteEntries()
        {
            throw new NotImplementedException();
        }

        public List<VENDOR_ROUTE_ENTRY> getAllVendorRouteEntries(int routeEntryId)
        {
            throw new NotImplementedException();
        }

        public List<ROUTE_ENTREES> getAllVerifiedRouteEntries()
        {
            throw new NotImplementedException();
        }

        public List<VENDOR_ROUTE_ENTRY> getAllVerifiedVendorRouteEntries(int routeEntryId)
        {
            throw new NotImplementedException();
        }

        public void EditRouteEntry(double machineW, int routeEntryId)
        {
            throw new NotImplementedException();
        }

        public ROUTE_ENTREES EditVendorEntry(double vendorWeightTotal, double machineW, int routeEntryId)
        {
            throw new NotImplementedException();
        }

        public void EditAllVendorRouteEntry(int rEntryVBranchId, double weight)
        {
            throw new NotImplementedException();
        }

        public void OKVendorEntriesBYRouteEntryID(int routeEntryId)
        {
            throw new NotImplementedException();
        }

        public bool ChangeVendorRate(DateTime startDate, DateTime endDate, int vBranchId, double rate)
        {
            throw new NotImplementedException();
        }

        public bool ChangeRouteRate(DateTime startDate, DateTime endDate, int routeId, double rate)
        {
            throw new NotImplementedException();
        }
    }
}
