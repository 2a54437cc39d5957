/*
 * Fills the tower info panel from the TowerManager on the given tower object: its name,
 * description and sprite, plus a secondary image that is shown only for WHIRLWIND towers.
 * ClosePanel switches the canvas back to the towers panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerInfoPanel : MonoBehaviour {

    public Text towerName;
    public Text towerInfo;
    public Image towerImage;
    public Image secondaryTowerImage;

    TowerManager currentManager;

    public void SetTowerInfos(GameObject currentTower) {
        currentManager = currentTower.GetComponent<TowerManager>();
        // The name comes from the component's GameObject name.
        towerName.text = currentManager.name;
        towerInfo.text = currentManager.towerInfo;
        towerImage.sprite = currentManager.towerRenderer.sprite;

        if (currentManager.towerType == TowerTypes.WHIRLWIND) {
            secondaryTowerImage.gameObject.SetActive(true);
        }
        else {
            secondaryTowerImage.gameObject.SetActive(false);
        }
    }

    public void ClosePanel() {
        GameManager.Instance.gameElementsCanvas.ActivatePanel(GameElementsPanels.TOWERSPLANEL);
    }
}
