using System;
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;

namespace BusinessEntities.DropDownBO
{
    public class DropDownBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<ST_ISSUE_STOCK> getALLDates()
        {
            throw new NotImplementedException();
        }
    }
}
