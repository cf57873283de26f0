/// <summary>
/// Holds one purchase's store, receipt, signature and ID fields, with a transaction ID readable
/// from outside but settable only inside this class.
/// </summary>
public class PurchaseStructure
{
    public string market;
    public string receipt;
    public string signature;
    public string marketKind;
    public long action_code;
    public string referrer;
    public string targetuserid;
    public string packagename;
    string aTransactionID;
    public string m_TransactionID
    {
        get
        {
            return aTransactionID;
        }
        private set
        {
            aTransactionID = value;
        }
    }
}
