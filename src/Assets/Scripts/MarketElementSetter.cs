/*
 * Fills a market screen with store prices and pack sizes read from the in-app purchase manager
 * singleton. Start hides the restore-purchase button, hides the no-ads button once that product is
 * owned, and schedules SetElements three seconds later; SetElements then writes the labels. The
 * isUI flag picks which set of labels gets written, the UI Text fields or the world-space TextMesh
 * fields, so only the chosen set needs to be assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketElementSetter : MonoBehaviour
{
    /// <summary>
    /// True writes to the UI Text fields, false to the TextMesh fields ending in GO; the other set
    /// is not touched.
    /// </summary>
    public bool isUI;
    public Text pack1Price;
    public Text pack2Price;
    public Text pack3Price;
    public Text pack4Price;
    public Text noadsPrice;
    public Text pack1Quantity;
    public Text pack2Quantity;
    public Text pack3Quantity;
    public Text pack4Quantity;
    public TextMesh pack1PriceGO;
    public TextMesh pack2PriceGO;
    public TextMesh pack3PriceGO;
    public TextMesh pack4PriceGO;
    public TextMesh noadsPriceGO;
    public TextMesh pack1QuantityGO;
    public TextMesh pack2QuantityGO;
    public TextMesh pack3QuantityGO;
    public TextMesh pack4QuantityGO;
    public GameObject restorePurchaseButton;
    public GameObject noadsButton;
    // Start is called before the first frame update
    void Start()
    {
        if(restorePurchaseButton != null)
        {
            restorePurchaseButton.SetActive(false);
        }
        if(noadsButton != null)
        {
            // The product id is the enum name lower-cased, so MarketItems.tdnoads is looked up as
            // "tdnoads".
            if(StanCustomInAppManager.Instance.CheckIfProductIsPurchased(MarketItems.tdnoads.ToString().ToLower()))
            {
                noadsButton.SetActive(false);
            }
        }
        // Invoke resolves the method by its string name, so renaming SetElements stops the labels
        // being filled without any compile error.
        Invoke("SetElements", 3);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetElements()
    {
        // Only the no-ads label is null-checked; every pack price and quantity field in the chosen
        // set must be assigned or this throws.
        if (isUI)
        {
            pack1Price.text = StanCustomInAppManager.Instance.CheckItemPrice(MarketItems.pack1.ToString().ToLower());
            pack2Price.text = StanCustomInAppManager.Instance.CheckItemPrice(MarketItems.pack2.ToString().ToLower());
            pack3Price.text = StanCustomInAppManager.Instance.CheckItemPrice(MarketItems.pack3.ToString().ToLower());
            pack4Price.text = StanCustomInAppManager.Instance.CheckItemPrice(MarketItems.pack4.ToString().ToLower());
            if(noadsPrice != null)
            {
                noadsPrice.text = StanCustomInAppManager.Instance.CheckItemPrice(MarketItems.tdnoads.ToString().ToLower());
            }

            // Quantities come from the manager's fields, not from the store; a pack1Quantity of
            // 100 shows as "100 Mine".
            pack1Quantity.text = StanCustomInAppManager.Instance.pack1Quantity.ToString() + " Mine";
            pack2Quantity.text = StanCustomInAppManager.Instance.pack2Quantity.ToString() + " Mine";
            pack3Quantity.text = StanCustomInAppManager.Instance.pack3Quantity.ToString() + " Mine";
            pack4Quantity.text = StanCustomInAppManager.Instance.pack4Quantity.ToString() + " Mine";
        }
        else
        {
            pack1PriceGO.text = StanCustomInAppManager.Instance.CheckItemPrice(MarketItems.pack1.ToString().ToLower());
            pack2PriceGO.text = StanCustomInAppManager.Instance.CheckItemPrice(MarketItems.pack2.ToString().ToLower());
            pack3PriceGO.text = StanCustomInAppManager.Instance.CheckItemPrice(MarketItems.pack3.ToString().ToLower());
            pack4PriceGO.text = StanCustomInAppManager.Instance.CheckItemPrice(MarketItems.pack4.ToString().ToLower());
            if (noadsPriceGO != null)
            {
                noadsPriceGO.text = StanCustomInAppManager.Instance.CheckItemPrice(MarketItems.tdnoads.ToString().ToLower());
            }
            pack1QuantityGO.text = StanCustomInAppManager.Instance.pack1Quantity.ToString() + " Mine";
            pack2QuantityGO.text = StanCustomInAppManager.Instance.pack2Quantity.ToString() + " Mine";
            pack3QuantityGO.text = StanCustomInAppManager.Instance.pack3Quantity.ToString() + " Mine";
            pack4QuantityGO.text = StanCustomInAppManager.Instance.pack4Quantity.ToString() + " Mine";
        }
    }
}
