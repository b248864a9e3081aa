using System;
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;

namespace BusinessEntities.EntityBO
{
    public class RouteEntriesBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public ROUTE_ENTREES AddRouteEntry(ROUTE_ENTREES entry)
        {
            throw new NotImplementedException();
        }

        public bool AddVENDOR_ROUTE_ENTRY(List<VENDOR_ROUTE_ENTRY> entries)
        {
            throw new NotImplementedException();
        }

        public void DeleteRouteEntry(int id)
        {
            throw new NotImplementedException();
        }

        public ROUTE_ENTREES GetRouteEntryByID(int id)
        {
            throw new NotImplementedException();
        }
    }
}
