using System;
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;

namespace DATAMODEL.CUSTOM_MODEL
{
    public class CashHeadBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<HEAD_NAME> getAllCashHeadName()
        {
            throw new NotImplementedException();
        }

        public void AddNewCashHead(CASH_HEAD cashHead)
        {
            throw new NotImplementedException();
        }

        public void AddnewCashHeadName(HEAD_NAME head)
        {
            throw new NotImplementedException();
        }
    }
}
