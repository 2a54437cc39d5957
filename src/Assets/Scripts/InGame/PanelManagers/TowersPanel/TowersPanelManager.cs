using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Tower shop panel. It handles selecting, paying for and cancelling a tower before placement, and
/// shows prices and locks per button.
/// </summary>
public class TowersPanelManager : MonoBehaviour {

    //it provides accessing each tower attributes for the ui script
    [System.Serializable]
    public class TowerButtonAttiributes {
        public Button towerButton;
        public Text towerPrice;
        public GameObject towerLockedImage;
        public TowerTypes towerType;
    }

    //it provides accessing each tower availability for the ui script
    public List<TowerButtonAttiributes> towerButtonAttributes;

    public GameObject canceltowerButton;

    int selectedTowerIndex;
    int towerCount;


    void Start() {
	}

	void Update() {
	}

    //when the tower is selected on the tower panel this function is raised
    public void TowerSelected(Button selectedTowerButton) {

        //We have taken the index by parsing the end of the buttons name
        selectedTowerIndex = (int.Parse((selectedTowerButton.name.Substring(5)))) - 1; 
                   
        //To show its information on the screen
        GameManager.Instance.gameElementsCanvas.selectedTower = GameConstants.Instance.tdTowers.towers[selectedTowerIndex].gameObject;

        //check if the tower is valid to select such as rank and gold status
        if (!GameConstants.Instance.CheckIfEnoughRankForTower(GameConstants.Instance.tdTowers.towers[selectedTowerIndex].towerType)) {
            Debug.Log("Not Enough Rank: " + GameConstants.Instance.GetRankToUnlockTower(GameConstants.Instance.tdTowers.towers[selectedTowerIndex].towerType));
            SoundManager.Instance.PlaySound(InGameSounds.WARNING);
            StartCoroutine(GameManager.Instance.gameElementsCanvas.AnimateWarningText("Required Rank: " + GameConstants.Instance.GetRankToUnlockTower(GameConstants.Instance.tdTowers.towers[selectedTowerIndex].towerType)));

        }
        else {
            //If checks are passed 
            if (GameManager.Instance.CanTowerBuilt((int)(GameConstants.Instance.tdTowers.towers[selectedTowerIndex].towerPrice * GameManager.Instance.currentPriceMultiplier))) {

                //If a previously selected tower is already placed in the designated area,
                //it is deleted before this new one is built
                GameManager.Instance.towerConstructer.CheckIfSelectedTowerBuilt();

                //For tower info panel will see all attributes of this tower else wont show its attributes
                GameManager.Instance.gameElementsCanvas.selectedTower = GameConstants.Instance.tdTowers.towers[selectedTowerIndex].gameObject;

                GameManager.Instance.playerController.isTowerSelected = true;
                GameManager.Instance.playerController.isSelectedTowerLandUnit = GameConstants.Instance.tdTowers.towers[selectedTowerIndex].isLandUnit;
                GameManager.Instance.towerConstructer.BuiltTower(GameManager.Instance.gameElementsCanvas.selectedTower);
            }
            else {
                //Not enough gold show some warhning messages
                Debug.Log("Not enough gold for tower: " + GameConstants.Instance.tdTowers.towers[selectedTowerIndex].towerType);
                SoundManager.Instance.PlaySound(InGameSounds.WARNING);
                GameManager.Instance.ShakeCurrentGold();
                StartCoroutine(GameManager.Instance.gameElementsCanvas.AnimateWarningText("Not Enough Gold"));
            }
        }
    }

    /////// This function is for canceling the built tower by clicking the canceling tower button
    public void CancelBuiltTowerButton() {

        //If it is built on the tower area, delete it and set the gameElementsCanvas.selectedTower to null
        //so tower info panel does not show that delete tower's information
        GameManager.Instance.towerConstructer.CheckIfSelectedTowerBuilt();
        GameManager.Instance.gameElementsCanvas.selectedTower = null;
        GameManager.Instance.playerController.isTowerSelected = false;
    }

    public IEnumerator CancelBuiltTower(bool isQuickCancel) {

        // Selection is cleared before the animation so that other code stops treating the tower as
        // selected during the half second.
        if (!isQuickCancel) {
            GameManager.Instance.gameElementsCanvas.selectedTower = null;
            GameManager.Instance.playerController.isTowerSelected = false;

            GameManager.Instance.towerConstructer.createdTower.transform.DOMove(canceltowerButton.transform.position, 0.5f);
            GameManager.Instance.towerConstructer.createdTower.transform.DOScale(Vector3.zero, 0.5f);
            // The wait matches the 0.5 s tweens. Afterwards the tower is moved to (100, 100, 100)
            // and given scale 1.1 before the built check runs.
            yield return new WaitForSeconds(.5f);
            GameManager.Instance.towerConstructer.createdTower.transform.localPosition = new Vector3(100, 100, 100);
            GameManager.Instance.towerConstructer.createdTower.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

            GameManager.Instance.towerConstructer.CheckIfSelectedTowerBuilt();
        }
        else {
            CancelBuiltTowerButton();
        }
    }

    public void SetTowerPrices() {
        towerCount = towerButtonAttributes.Count;
        for (int a = 0; a < towerCount; a++) {
            // Button a is priced from towers[a], so both lists must be in the same order. The
            // tower list must be at least as long as the button list.
            towerButtonAttributes[a].towerPrice.text = ((int)(GameConstants.Instance.tdTowers.towers[a].towerPrice * GameManager.Instance.currentPriceMultiplier)) + "";
        }
    }

    //The available towers are showed with lock images if there is not enought rank or gold.
    public void CheckTowersPurchasability() {
        foreach (TowerButtonAttiributes aButton in towerButtonAttributes) {
            if (!GameConstants.Instance.CheckIfEnoughRankForTower(aButton.towerType)) {
                aButton.towerLockedImage.SetActive(true);
                aButton.towerButton.interactable = false;
            }
            else if (GameManager.Instance.currentGold < int.Parse(aButton.towerPrice.text)) {
                aButton.towerLockedImage.SetActive(false);
                aButton.towerButton.interactable = false;
            }
            else {
                aButton.towerLockedImage.SetActive(false);
                aButton.towerButton.interactable = true;
            }
        }
    }
}
