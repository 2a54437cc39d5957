/*
 * Connects to the UM_InAppPurchaseManager billing client at startup and turns finished purchases
 * into game rewards. The first instance becomes the singleton and subscribes a one-shot connection
 * handler before connecting. Each purchase subscribes a one-shot completion handler. On success,
 * consumables are consumed and the product id is mapped either to gems through GameConstants or to
 * the no-ads flag. That flag is stored in PlayerPrefs and in isNoAdsPurchased, which
 * CustomAdsManager reads.
 */
using UnityEngine;


public class StanCustomInAppManager : MonoBehaviour
{
	public static StanCustomInAppManager Instance;
    /// <summary>
    /// Starts false and is set true only when a no-ads purchase completes in this session.
    /// CheckIfProductIsPurchased reads the PlayerPrefs copy instead.
    /// </summary>
    public bool isNoAdsPurchased = false;
    public int pack1Quantity = 100;
    public int pack2Quantity = 200;
    public int pack3Quantity = 400;
    public int pack4Quantity = 800;



	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			Initialize();
		}
		else
		{
			Destroy(gameObject);
		}
	}

    // Use this for initialization
    void Start()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
	public void Initialize()
    {


		UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
		UM_InAppPurchaseManager.Client.Connect();
        

    }
    public bool IsInAppConnected()
    {
		return UM_InAppPurchaseManager.Client.IsConnected;
       
    }



	public void GetProductInfos(string ItemID)
	{
		foreach (UM_InAppProduct p in UM_InAppPurchaseManager.InAppProducts)
		{
			if (p.id.Equals(ItemID))
			{
				Debug.Log("Id: " + p.id);
				Debug.Log("IsConsumable: " + p.IsConsumable);
				Debug.Log("Title: " + p.Title);
				Debug.Log("Description: " + p.Description);
				Debug.Log("Price: " + p.ActualPrice);
				Debug.Log("IOSId: " + p.IOSId);
				Debug.Log("AndroidId: " + p.AndroidId);
				Debug.Log("WP8Id: " + p.WP8Id);
			}
		}
	}

	public string CheckItemPrice(string ItemID)
	{
        if (UM_InAppPurchaseManager.Client.IsConnected)
        {
            foreach (UM_InAppProduct p in UM_InAppPurchaseManager.InAppProducts)
            {
                if (p.id.Equals(ItemID))
                {
                    return p.LocalizedPrice;
                }
            }
        }
        // Fallback when the client is not connected or no product matches the id.
        return "1.00";
	}




	public bool CheckIfProductIsPurchased(string ItemID)
	{
        // Once the no-ads flag is stored, this returns true for any id, not only the no-ads
        // product, without asking the client.
        if(PlayerPrefs.GetInt("IsNoAdsPurchased")==1)
        {
            return true;
        }
        else if (UM_InAppPurchaseManager.Client.IsConnected)
        {
            return UM_InAppPurchaseManager.Client.IsProductPurchased(ItemID);
        }
        else
        {
            return false;
        }

        
	}



	public  void PurchaseItem(string itemID)
	{
		// Subscribed before Purchase so the result is caught. The handler unsubscribes itself, so
		// each call adds one subscription and later removes it.
		UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
		UM_InAppPurchaseManager.Client.Purchase(itemID);
      

	}

	public  void RestorePuchases()
	{
		UM_InAppPurchaseManager.Client.RestorePurchases();
	}



	private  void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
	{
		UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;

		if (result.isSuccess)
		{

			Debug.Log("In App Connected");
            CheckIfProductIsPurchased(MarketItems.tdnoads.ToString());

        }
		else
		{
			Debug.Log("Failed to connect");
		}
	}




	private  void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
	{
		UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;

		if (result.isSuccess)
		{
			Debug.Log("Product " + result.product.id + " purchase Success");

			// Consumable products are consumed before the reward is granted, so they can be bought
			// again.
			if (result.product.IsConsumable)
			{
				UM_InAppPurchaseManager.Client.Consume(result.product.id);
			}

            MakePurchaseExecution(result.product.id.ToString());
            


		}
		else
		{

		}
	}

    void MakePurchaseExecution(string productId)
    {
        // Ids not listed here are ignored. Quantities come from the inspector-editable fields, so
        // "pack3" grants 400 gems only with the default values.
        switch (productId)
        {
            case "pack1":
                GameConstants.Instance.GemChange(pack1Quantity);
                break;

            case "pack2":
                GameConstants.Instance.GemChange(pack2Quantity);
                break;

            case "pack3":
                GameConstants.Instance.GemChange(pack3Quantity);
                break;

            case "pack4":
                GameConstants.Instance.GemChange(pack4Quantity);
                break;

            case "tdnoads":
                {
                    PlayerPrefs.SetInt("IsNoAdsPurchased", 1);
                    isNoAdsPurchased = true;
                }
                break;
        }
    }

}
