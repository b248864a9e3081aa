using System;
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;

namespace BusinessEntities.EntityBO
{
    public class BankBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<BANK_RECORDS> GetAllBankRecords()
        {
            throw new NotImplementedException();
        }

        public BANK_RECORDS GetBankRecordByID(int id)
        {
            throw new NotImplementedException();
        }

        public bool BankTransaction(BANK_TO_BANK_TRANSCT transact)
        {
            throw new NotImplementedException();
        }

        public void DeleteBankTransaction(int id)
        {
            throw new NotImplementedException();
        }

        public void CancelChequeByID(int id)
        {
            throw new NotImplementedException();
        }

        public void AddnewCheque(BANK_RECORDS cheque)
        {
            throw new NotImplementedException();
        }

        public void SubCashFromVendor(int vendorBranchId, double amount)
        {
            throw new NotImplementedException();
        }

        public void ReplaceCheque(BANK_RECORDS cheque)
        {
            throw new NotImplementedException();
        }

        public VendorCreditDebitCM GetTotlCrditAndDbitbyVendorBrchID(int id)
        {
            VENDOR_BRANCH vb = db.VENDOR_BRANCH.Find(id);
            VendorCreditDebitCM cm = new VendorCreditDebitCM();
            cm.TotalDebit = vb.PYMENTs.Where(p => p.IS_ACTIVE == true).Sum(p => p.ADVANCE_AMOUNT ?? 0)
                + vb.BANK_RECORDS.Where(b => b.STATUS == 1 && b.IS_ACTIVE == true).Sum(b => b.AMOUNT ?? 0);
            cm.Totalcredit = (decimal)vb.VENDOR_ROUTE_ENTRY.Where(v => v.IS_VERIFY == true).Sum(v => (v.V_WEIGHT * v.RATE) ?? 0);
            return cm;
        }

        public List<BANK_TO_BANK_TRANSCT> GetAllBankToBankTransact(int bankId)
        {
            throw new NotImplementedException();
        }
    }
}
