/*
 * The game-over panel shows the player's gem count each time it is enabled. It offers three
 * choices: return to the main menu, spend 50 gems to continue, or open the market.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverPanel : MonoBehaviour {

    public InGameUIManager inGameUUManager;
    public Text currentGemText;

	// Use this for initialization
	void OnEnable () {
        currentGemText.text = GameConstants.Instance.GetPlayerGem() + "";
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void HomeButtonPressed() {
        // Time.timeScale is global and carries over when a scene is loaded, so it is reset here.
        Time.timeScale = 1;

        SceneManager.LoadScene("MainMenu");
    }

    public void ContinueButtonPressed() {
        if(GameConstants.Instance.GetPlayerGem() >= 50) {
            GameConstants.Instance.GemChange(-50);
            currentGemText.text = GameConstants.Instance.GetPlayerGem() + "";

            inGameUUManager.PurhcaseLiveToContinue();
            
            gameObject.SetActive(false);

        }
        else {
            // When gems are short, the gem display's parent gets a punch animation. Completing any
            // running tween first keeps repeated presses from stacking offsets.
            currentGemText.transform.parent.transform.DOComplete();
            currentGemText.transform.parent.transform.DOPunchPosition(new Vector3(0, 20, 0), 0.5f, 10, 1, false);
        }
        
    }

    public void MarketButtonPressed() {
        StartCoroutine(inGameUUManager.ActivatePanel(inGameUUManager.gameoverPanel, false));
        StartCoroutine(inGameUUManager.ActivatePanel(inGameUUManager.marketPanel, true));
    }
}
