/*
 * Returns stationery issue rows not marked finished; a null IS_FINISHED counts as unfinished, the
 * same as false.
 */
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;

namespace BusinessEntities.DropDownBO
{
    public class DropDownBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<ST_ISSUE_STOCK> getALLDates()
        {
            return db.ST_ISSUE_STOCK.Where(x => x.IS_FINISHED != true).ToList();
        }
    }
}
