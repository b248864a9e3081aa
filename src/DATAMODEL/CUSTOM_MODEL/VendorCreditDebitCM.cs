/*
 * Debit and credit totals; Ledger takes debit minus credit as the balance.
 */
namespace DATAMODEL.CUSTOM_MODEL
{
    public class VendorCreditDebitCM
    {
        public decimal TotalDebit { get; set; }
        public decimal Totalcredit { get; set; }
    }
}
