/*
 * Builds vendor-branch ledgers from ReportsBO's period rows, adding weight and amount totals for
 * the slips along with advance, cheque and balance figures for the branch. The route version
 * builds one such ledger for each branch on the route, in branch-name order, and each ledger runs
 * its own queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessEntities.EnumClasses;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;

namespace BusinessEntities.EntityBO
{
    public class Ledger
    {
        db_dalviDorEntities db = new db_dalviDorEntities();
        ReportsBO reports = new ReportsBO();

        public List<VLedgerCM> GetRouteLedgersByID(int routeId, DateTime startDate, DateTime endDate)
        {
            return db.VENDOR_BRANCH.Where(b => b.ROUTE_ID == routeId).OrderBy(b => b.VBNAME).ToList()
                .Select(b => GetVendorLedgerByID(b.VENDOR_BRANCH_ID, startDate, endDate)).ToList();
        }

        // The verified slips of the period; advances, cheques and balance are all-time, as BankController.BalanceTransferTO counts them.
        public VLedgerCM GetVendorLedgerByID(int vBranchId, DateTime startDate, DateTime endDate)
        {
            VENDOR_BRANCH vb = db.VENDOR_BRANCH.Find(vBranchId);
            VLedgerCM l = new VLedgerCM();
            l.Branch = vb;
            l.Entries = reports.GetVendorReports(vBranchId, startDate, endDate).Where(v => v.IS_VERIFY == true).ToList();
            l.TotalWeight = l.Entries.Sum(v => v.V_WEIGHT ?? 0);
            // A slip missing its weight or rate gives a null product, which counts as 0: weights
            // 10 and 20 at rates 2 and null give 20.
            l.Amount = l.Entries.Sum(v => (v.V_WEIGHT * v.RATE) ?? 0);
            l.Advance = vb.PYMENTs.Where(p => p.IS_ACTIVE == true).Sum(p => p.ADVANCE_AMOUNT ?? 0);
            l.Cheques = vb.BANK_RECORDS.Where(b => b.STATUS == (int)ChequeStatus.Active && b.IS_ACTIVE == true).Sum(b => b.AMOUNT ?? 0);
            VendorCreditDebitCM balance = new BankBO().GetTotlCrditAndDbitbyVendorBrchID(vBranchId);
            // Debit minus credit, from BankBO's totals for the branch; a new BankBO is made on
            // each call.
            l.Balance = balance.TotalDebit - balance.Totalcredit;
            return l;
        }
    }
}
