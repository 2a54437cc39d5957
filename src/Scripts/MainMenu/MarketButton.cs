/*
 * Sends a market button's click to a purchase or restore request chosen by the item set in the
 * Inspector, then refreshes the gem text through the market manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketButton : MonoBehaviour
{
    public MarketItems thisItem;
    public MarketManager marketManager;
    public Button thisButton;

    void Start()
    {
        // The listener is attached in Start, so thisButton must already be assigned by then.
        thisButton.onClick.AddListener(() => MarketItemButtonPressed());
    }

    public void MarketItemButtonPressed()
    {
        switch (thisItem)
        {
            case MarketItems.pack1:
                Debug.Log("250 gem purchased");
                // The product id is the enum member name in lower case, for example pack1 gives
                // "pack1".
                StanCustomInAppManager.Instance.PurchaseItem(MarketItems.pack1.ToString().ToLower());
                break;
            case MarketItems.pack2:
                Debug.Log("500 gem purchased");
                StanCustomInAppManager.Instance.PurchaseItem(MarketItems.pack2.ToString().ToLower());
                break;
            case MarketItems.pack3:
                Debug.Log("2000 gem purchased");
                StanCustomInAppManager.Instance.PurchaseItem(MarketItems.pack3.ToString().ToLower());
                break;
            case MarketItems.pack4:
                Debug.Log("5000 gem purchased");
                StanCustomInAppManager.Instance.PurchaseItem(MarketItems.pack4.ToString().ToLower());
                break;
            case MarketItems.restore:
                Debug.Log("Restore Button Pressed");
                StanCustomInAppManager.Instance.RestorePuchases();
                break;
            case MarketItems.tdnoads:
                Debug.Log("Noads Purchased");
                StanCustomInAppManager.Instance.PurchaseItem(MarketItems.tdnoads.ToString().ToLower());
                break;
            // Any other item requests nothing, but the gem text below is still refreshed.
            default:
                break;
        }
        // This refresh runs right after the request for every item; MarketManager also refreshes
        // the same text every frame.
        marketManager.UpdateCurrentGemText();
    }

    void Update()
    {
        
    }
}
