using System.Collections.Generic;

namespace DATAMODEL.CUSTOM_MODEL
{
    // One branch's ledger for a period: what the ledger views show.
    public class VLedgerCM
    {
        public VENDOR_BRANCH Branch { get; set; }
        public List<VENDOR_ROUTE_ENTRY> Entries { get; set; }
        public double TotalWeight { get; set; }
        public double Amount { get; set; }
        public decimal Advance { get; set; }
        public decimal Cheques { get; set; }
        public decimal Balance { get; set; }
    }
}
