// Stand-in for Stan's Assets Ultimate Mobile billing: a product of the store, with its price. Not the real library.
public class UM_InAppProduct
{
    public string id;
    public bool IsConsumable;
    public string Title;
    public string Description;
    public float ActualPrice;
    public string LocalizedPrice;
    public string IOSId;
    public string AndroidId;
    public string WP8Id;

    public UM_InAppProduct(string id, bool isConsumable, string title, string description, float price)
    {
        this.id = id;
        IsConsumable = isConsumable;
        Title = title;
        Description = description;
        ActualPrice = price;
        LocalizedPrice = "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        IOSId = id;
        AndroidId = id;
        WP8Id = id;
    }
}
