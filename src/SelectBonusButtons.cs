/*
 * Turns a click on a confirmation-panel or market button into a call on the bonus selection
 * manager, with the action chosen by currEvent.
 */
using UnityEngine;
using DG.Tweening;


public class SelectBonusButtons : MonoBehaviour
{

    public BonusSeletManager bonusSelectManager;

    public enum ConfirmationButton
    {
        CONFIRMPURCHASE,
        CANCELPURCHASE,
        MARKET,
        MARKETBACK
    }
    public ConfirmationButton currEvent;
    void Start()
    {

    }

    void OnMouseUpAsButton()
    {
        
            if (currEvent == ConfirmationButton.CONFIRMPURCHASE)
            {
                bonusSelectManager.IncludeBonus();
                
            }
            else if (currEvent == ConfirmationButton.CANCELPURCHASE)
            {
                bonusSelectManager.DeactivateSelectedBonusInfo();
            }
            else if (currEvent == ConfirmationButton.MARKET)
            {
                // The market opens only while in-app purchasing is connected; otherwise the click
                // does nothing.
                if (StanCustomInAppManager.Instance.IsInAppConnected())
                {
                    bonusSelectManager.GoToMarket();
                }
                
            }
            else if(currEvent == ConfirmationButton.MARKETBACK)
            {
                // false here, so the market sound plays on leaving.
                bonusSelectManager.MarketBack(false);
            }
    }

}
