/*
 * Reads cash head names and adds head names and cash head entries, saving each addition at once on
 * this class's own context.
 */
using System.Collections.Generic;
using System.Linq;

namespace DATAMODEL.CUSTOM_MODEL
{
    public class CashHeadBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<HEAD_NAME> getAllCashHeadName()
        {
            return db.HEAD_NAME.ToList();
        }

        public void AddNewCashHead(CASH_HEAD cashHead)
        {
            db.CASH_HEAD.Add(cashHead);
            db.SaveChanges();
        }

        public void AddnewCashHeadName(HEAD_NAME head)
        {
            db.HEAD_NAME.Add(head);
            db.SaveChanges();
        }
    }
}
