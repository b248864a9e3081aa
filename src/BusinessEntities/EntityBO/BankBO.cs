/*
 * Handles cheques (BANK_RECORDS), bank-to-bank movements and vendor-branch payments through one
 * Entity Framework context that lives as long as the object. Public writes save at once, but
 * SetStatus only edits the tracked row and leaves saving to its caller. A transfer is saved only
 * when the source bank's recorded balance covers it. A branch's debit is its active payments plus
 * its active cheques, and its credit is verified weight times rate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;
using BusinessEntities.EnumClasses;

namespace BusinessEntities.EntityBO
{
    public class BankBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<BANK_RECORDS> GetAllBankRecords()
        {
            return db.BANK_RECORDS.OrderBy(b => b.CASH_DATE).ToList();
        }

        public BANK_RECORDS GetBankRecordByID(int id)
        {
            return db.BANK_RECORDS.Find(id);
        }

        /// <summary>
        /// The balance is every incoming row minus every outgoing row touching the source bank,
        /// whatever its type. Example: 10000 in and 4000 out leave 6000, so a 6000 transfer is
        /// saved (equal is allowed) and a following 0.01 is refused with nothing stored.
        /// </summary>
        public bool BankTransaction(BANK_TO_BANK_TRANSCT transact)
        {
            // A missing source id is checked as bank 0, and a missing amount counts as 0.
            int from = transact.BANKID_FROM ?? 0;
            List<BANK_TO_BANK_TRANSCT> moves = db.BANK_TO_BANK_TRANSCT.Where(t => t.BANKID_TO == from || t.BANKID_FROM == from).ToList();
            decimal balance = moves.Where(t => t.BANKID_TO == from).Sum(t => t.AMOUNT ?? 0)
                - moves.Where(t => t.BANKID_FROM == from).Sum(t => t.AMOUNT ?? 0);
            if (balance < (transact.AMOUNT ?? 0))
            {
                return false;
            }
            db.BANK_TO_BANK_TRANSCT.Add(transact);
            db.SaveChanges();
            return true;
        }

        public void DeleteBankTransaction(int id)
        {
            BANK_TO_BANK_TRANSCT t = db.BANK_TO_BANK_TRANSCT.Find(id);
            if (t != null)
            {
                db.BANK_TO_BANK_TRANSCT.Remove(t);
                db.SaveChanges();
            }
        }

        public void CancelChequeByID(int id)
        {
            SetStatus(id, ChequeStatus.Cancelled);
            db.SaveChanges();
        }

        public void AddnewCheque(BANK_RECORDS cheque)
        {
            db.BANK_RECORDS.Add(cheque);
            db.SaveChanges();
        }

        /// <summary>
        /// Takes cash off a branch by lowering the advance of its active payment with the highest
        /// PYMENT_ID, so no row is added. A branch with no active payment gets a new payment row
        /// holding the negative amount. For example, 400 taken from 1000 leaves 600, and 100 taken
        /// from none gives -100.
        /// </summary>
        public void SubCashFromVendor(int vendorBranchId, double amount)
        {
            PYMENT last = db.PYMENTs.Where(p => p.V_BRANCH_ID == vendorBranchId && p.IS_ACTIVE == true)
                .OrderByDescending(p => p.PYMENT_ID).FirstOrDefault();
            if (last != null)
            {
                last.ADVANCE_AMOUNT = (last.ADVANCE_AMOUNT ?? 0) - (decimal)amount;
            }
            else
            {
                // The branch must exist, since its vendor id and contract number are copied onto
                // the new payment.
                VENDOR_BRANCH vb = db.VENDOR_BRANCH.Find(vendorBranchId);
                db.PYMENTs.Add(new PYMENT { ADVANCE_AMOUNT = -(decimal)amount, V_BRANCH_ID = vendorBranchId, VENDOR_ID = vb.VENDOR_ID,
                    CONTRACT_NO = vb.CONTRACT_NO, HEAD_NAME_ID = 1, TRANS_DATE = DateTime.Now });
            }
            db.SaveChanges();
        }

        public void ReplaceCheque(BANK_RECORDS cheque)
        {
            // The old cheque's id is read before it is zeroed. Zeroing then turns the passed
            // object into a new row and leaves the old one marked Replaced.
            SetStatus(cheque.BANK_ID, ChequeStatus.Replaced);
            cheque.BANK_ID = 0;
            db.BANK_RECORDS.Add(cheque);
            db.SaveChanges();
        }

        /// <summary>
        /// Only the tracked entity is changed, so callers must save. An unknown id changes nothing.
        /// </summary>
        void SetStatus(int id, ChequeStatus status)
        {
            BANK_RECORDS old = db.BANK_RECORDS.Find(id);
            if (old != null)
            {
                old.STATUS = (int)status;
            }
        }

        /// <summary>
        /// Example: payments of 1000 plus an active cheque of 500, with a cancelled 300 left out,
        /// give a debit of 1500. One verified entry of weight 10 at rate 20 gives a credit of 200.
        /// An entry missing its weight or rate adds 0, and the branch must exist.
        /// </summary>
        public VendorCreditDebitCM GetTotlCrditAndDbitbyVendorBrchID(int id)
        {
            VENDOR_BRANCH vb = db.VENDOR_BRANCH.Find(id);
            VendorCreditDebitCM cm = new VendorCreditDebitCM();
            cm.TotalDebit = vb.PYMENTs.Where(p => p.IS_ACTIVE == true).Sum(p => p.ADVANCE_AMOUNT ?? 0)
                + vb.BANK_RECORDS.Where(b => b.STATUS == (int)ChequeStatus.Active && b.IS_ACTIVE == true).Sum(b => b.AMOUNT ?? 0);
            cm.Totalcredit = (decimal)vb.VENDOR_ROUTE_ENTRY.Where(v => v.IS_VERIFY == true).Sum(v => (v.V_WEIGHT * v.RATE) ?? 0);
            return cm;
        }

        public List<BANK_TO_BANK_TRANSCT> GetAllBankToBankTransact(int bankId)
        {
            return db.BANK_TO_BANK_TRANSCT.Where(t => t.BANKID_TO == bankId || t.BANKID_FROM == bankId)
                .OrderBy(t => t.TRANSACT_DATE).ToList();
        }
    }
}
