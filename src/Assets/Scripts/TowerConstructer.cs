/*
 * Creates, tracks and removes tower instances. BuiltTower spawns the chosen prefab at the pointer
 * under this object, scales it by bgScaleFactor and hands PlayerController the collider-derived
 * box used to test placement. DestroyTower refunds half the price and removes the tower from both
 * lists, and CheckIfSelectedTowerBuilt discards a created tower that is neither built nor still
 * being placed.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerConstructer : MonoBehaviour {
    public GameObject createdTower;
    private Vector3 touchPos;
    public List<TowerTypes> createdTowers = new List<TowerTypes>();
    public List<GameObject> towers = new List<GameObject>();
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void BuiltTower(GameObject tower) {
        touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The tower is placed at a fixed z of -1 regardless of the camera's depth.
        touchPos = new Vector3(touchPos.x, touchPos.y, -1);
        createdTower = Instantiate(tower, touchPos, Quaternion.identity);
        createdTower.transform.SetParent(transform);
        createdTower.transform.localScale *= GameManager.Instance.bgScaleFactor;
        // Offset y is scaled by the tower's scale; size is scaled by both the tower's and this
        // object's parent scale. Example: size (1,2), tower scale 0.5, parent scale 2 give (1,2).
        GameManager.Instance.playerController.InitOverLapBoxVariables(new Vector2(0f, createdTower.GetComponent<BoxCollider2D>().offset.y * createdTower.transform.localScale.y), new Vector2(createdTower.GetComponent<BoxCollider2D>().size.x * createdTower.transform.localScale.x * transform.parent.localScale.x, createdTower.GetComponent<BoxCollider2D>().size.y * createdTower.transform.localScale.y * transform.parent.localScale.y));
    }

    public void DestroyTower(GameObject tower) {
        SoundManager.Instance.PlaySound(InGameSounds.TOWERDESTROY);
        // Refund is half the price truncated, so a price of 75 returns 37.
        GameManager.Instance.TowerDestroyed((int)(tower.GetComponentInChildren<TowerManager>().towerPrice * 0.5f));
        // Remove drops only the first entry of this type when several towers share it.
        createdTowers.Remove(tower.GetComponent<TowerManager>().towerType);
        towers.Remove(tower);
        // Helper towers are removed through HelperTowerDestroy instead of a direct Destroy.
        if (tower.GetComponent<TowerManager>().towerType == TowerTypes.HELPER) {
            tower.GetComponentInChildren<HelperTower>().HelperTowerDestroy();
        }
        else {
            Destroy(tower);
        }
        GameManager.Instance.gameElementsCanvas.ActivatePanel(GameElementsPanels.TOWERSPLANEL);
    }
    public void CheckIfSelectedTowerBuilt() {
        if (createdTower != null) {
            if (!createdTower.GetComponent<TowerManager>().isTowerBuilt) {
                if (!GameManager.Instance.playerController.isTowerSelected) {
                    Destroy(createdTower);
                }
            }
        }
    }
}
