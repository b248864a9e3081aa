namespace DATAMODEL.CUSTOM_MODEL
{
    public class VLedgerCM
    {
    }
}
