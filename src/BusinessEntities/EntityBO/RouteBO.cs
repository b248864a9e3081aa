/*
 * Route lookups and creation, plus helpers for route pages: a one-line header naming route,
 * driver, vehicle and date, and the slips already used from a stationery issue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;

namespace BusinessEntities.EntityBO
{
    public class RouteBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<ROUTE> GetAllRoutes()
        {
            return db.ROUTEs.OrderBy(x => x.ROUTE_NAME).ToList();
        }

        public string getRouteNameByID(int id)
        {
            ROUTE route = db.ROUTEs.Find(id);
            // An unknown id gives an empty name rather than null, which GetRouteHeaderByID relies
            // on.
            return route == null ? "" : route.ROUTE_NAME;
        }

        public string GetRouteHeaderByID(int routeId, int driverId, int vehicleId, string entryDate)
        {
            DRIVER driver = db.DRIVERs.Find(driverId);
            VEHICLE vehicle = db.VEHICLEs.Find(vehicleId);
            DateTime date;
            // A missing driver or vehicle shows as empty; a date string that parses is reformatted
            // as year-month-day, and one that does not is printed unchanged.
            return String.Format("Route: {0}, Driver: {1}, Vehicle: {2}, Date: {3}", getRouteNameByID(routeId),
                driver == null ? "" : driver.DR_NAME, vehicle == null ? "" : vehicle.VEHICLE_NO,
                DateTime.TryParse(entryDate, out date) ? date.ToString("yyyy-MM-dd") : entryDate);
        }

        public List<VENDOR_ROUTE_ENTRY> getAllUsedSlipsByISSueStID(int issueId)
        {
            // Rows whose slip number is null or -1 are left out.
            return db.VENDOR_ROUTE_ENTRY.Where(x => x.ISSUE_ST_ID == issueId && x.SLIP_NO != null && x.SLIP_NO != -1).ToList();
        }

        public void AddRoutes(string name)
        {
            if (String.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("A route needs a name.");
            }
            db.ROUTEs.Add(new ROUTE { ROUTE_NAME = name.Trim() });
            db.SaveChanges();
        }

        public ROUTE getRouteByID(int id)
        {
            return db.ROUTEs.Find(id);
        }
    }
}
