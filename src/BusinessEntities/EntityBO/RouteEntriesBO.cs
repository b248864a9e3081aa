/*
 * Adds, reads and deletes route entries and their vendor rows. Vendor rows are added as a batch in
 * one save, which either succeeds for all of them or reports false and leaves the context without
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using DATAMODEL;

namespace BusinessEntities.EntityBO
{
    public class RouteEntriesBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public ROUTE_ENTREES AddRouteEntry(ROUTE_ENTREES entry)
        {
            db.ROUTE_ENTREES.Add(entry);
            db.SaveChanges();
            // After the save, the same instance carries its database key, so callers can link
            // vendor rows to it.
            return entry;
        }

        public bool AddVENDOR_ROUTE_ENTRY(List<VENDOR_ROUTE_ENTRY> entries)
        {
            try
            {
                db.VENDOR_ROUTE_ENTRY.AddRange(entries);
                db.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                // Unsaved rows must not stay in the context, or the next save fails too.
                foreach (VENDOR_ROUTE_ENTRY row in entries)
                {
                    db.Entry(row).State = EntityState.Detached;
                }
                return false;
            }
        }

        public void DeleteRouteEntry(int id)
        {
            ROUTE_ENTREES entry = db.ROUTE_ENTREES.Find(id);
            if (entry == null)
            {
                return;
            }
            // The entry's vendor rows are removed with it in one save; an unknown id returns
            // without touching anything.
            db.VENDOR_ROUTE_ENTRY.RemoveRange(db.VENDOR_ROUTE_ENTRY.Where(x => x.R_ENTRY_ID == id).ToList());
            db.ROUTE_ENTREES.Remove(entry);
            db.SaveChanges();
        }

        public ROUTE_ENTREES GetRouteEntryByID(int id)
        {
            return db.ROUTE_ENTREES.Find(id);
        }
    }
}
