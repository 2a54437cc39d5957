/*
 * Shows the player's gem count in a UI text every frame and closes the market by bringing back the
 * game-over panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketManager : MonoBehaviour
{
    public Text currentGemText;

    void Start()
    {
        
    }

    void Update()
    {
        UpdateCurrentGemText();
    }

    public void UpdateCurrentGemText()
    {
        currentGemText.text = GameConstants.Instance.GetPlayerGem().ToString();
    }

    public void CloseButtonPressed()
    {
        // With no in-game UI manager present, the close button does nothing.
        if (GameManager.Instance.inGameUIManager != null)
        {
            StartCoroutine(GameManager.Instance.inGameUIManager.ActivatePanel(GameManager.Instance.inGameUIManager.gameoverPanel, true));
            StartCoroutine(GameManager.Instance.inGameUIManager.ActivatePanel(GameManager.Instance.inGameUIManager.marketPanel, false));
        }
    }
}
