// Stand-in for Stan's Assets Ultimate Mobile billing: the results the store's events carry. Not the real library.
public class UM_BillingConnectionResult
{
    public bool isSuccess;

    public UM_BillingConnectionResult(bool isSuccess)
    {
        this.isSuccess = isSuccess;
    }
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;

    public UM_PurchaseResult(bool isSuccess, UM_InAppProduct product)
    {
        this.isSuccess = isSuccess;
        this.product = product;
    }
}
