/*
 * Cheque states as stored in the integer BANK_RECORDS.STATUS column.
 */
namespace BusinessEntities.EnumClasses
{
    public enum ChequeStatus
    {
        Active = 1,
        Cancelled = 2,
        Replaced = 3
    }
}
