using System;
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;

namespace BusinessEntities.EntityBO
{
    public class RouteBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<ROUTE> GetAllRoutes()
        {
            throw new NotImplementedException();
        }

        public string getRouteNameByID(int id)
        {
            throw new NotImplementedException();
        }

        public string GetRouteHeaderByID(int routeId, int driverId, int vehicleId, string entryDate)
        {
            throw new NotImplementedException();
        }

        public List<VENDOR_ROUTE_ENTRY> getAllUsedSlipsByISSueStID(int issueId)
        {
            throw new NotImplementedException();
        }

        public void AddRoutes(string name)
        {
            throw new NotImplementedException();
        }

        public ROUTE getRouteByID(int id)
        {
            throw new NotImplementedException();
        }
    }
}
