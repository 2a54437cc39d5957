/*
 * Handles pointer input for placing and selecting towers. While isTowerSelected is true, each
 * frame shows a zoom view near the pointer, tests an overlap box under it against layer mask 18432
 * to tint the tower area, and on release either confirms the build through TowerBuilt(false) or
 * cancels through TowersPanelManager.CancelBuiltTower. Otherwise a release over a collider tagged
 * "Tower" selects it and opens its attributes panel, and a release elsewhere off the UI shows the
 * towers panel. The overlap box comes from InitOverLapBoxVariables, which
 * TowerConstructer.BuiltTower calls when it creates the tower.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerController : MonoBehaviour {
    public GameObject zoomCameraImage;
    public RectTransform topPoint, bottomPoint;
    public GameObject tutorialHand;
    /// <summary>
    /// Keeps the tutorial hand animation looping until the first successful build.
    /// </summary>
    private bool showTutorial = true;
    //Selectbox on tower panel image must be active to use
    public GameObject zoomCamera;
    public GameObject towerToBuild;
    public bool isTowerSelected;
    public bool isSelectedTowerLandUnit;
    public Vector2 touchPos;
    /// <summary>
    /// When set, a pointer release switches back to the towers panel and clears the flag.
    /// </summary>
    public bool isTowerDragBegin;
    private Collider2D touchAreaCollider;
    private int layerMask;

    /// <summary>
    /// Offset and size of the placement test box, derived from the tower's BoxCollider2D and scale.
    /// </summary>
    private Vector2 overlapBoxCenterOffset;
    private Vector2 overlapBoxSize;

    /// <summary>
    /// Tint for a blocked spot; the white colours mark a free spot and a pointer over UI
    /// respectively.
    /// </summary>
    public Color redColorWithAlpha;
    public Color whiteColorWithAlpha;
    public Color whiteColorWithNoAlpha;

    // Use this for initialization
    void Start() {
        // GameManager.Init runs from this Start before the tutorial check reads isLoadGame.
        GameManager.Instance.Init();

        layerMask = 18432;

        // The tutorial hand appears only for a new game, not a loaded one.
        if (!GameManager.Instance.isLoadGame) {
            tutorialHand.SetActive(true);
            StartCoroutine(AnimateTutorialHand());
        }
    }

    // Update is called once per frame
    void Update() {
        if (isTowerSelected) {
            // Assigning to a Vector2 drops the z component of the world point.
            touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (Input.GetMouseButton(0)) {
                zoomCameraImage.SetActive(true);
                if (IsPointerOverUIObject()) {
                    zoomCameraImage.SetActive(false);
                }
                else if (touchPos.y < 0) {
                    zoomCameraImage.GetComponent<RectTransform>().anchoredPosition = topPoint.anchoredPosition;
                }
                else {
                    zoomCameraImage.GetComponent<RectTransform>().anchoredPosition = bottomPoint.anchoredPosition;
                }
                zoomCamera.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
            else {
                zoomCameraImage.SetActive(false);
            }

            // Any collider on the mask inside the box marks the spot as blocked.
            touchAreaCollider = Physics2D.OverlapBox(touchPos + overlapBoxCenterOffset, overlapBoxSize, 0f, layerMask);
            // Over UI the area is tinted without changing the active panel.
            if (IsPointerOverUIObject()) {
                GameManager.Instance.towerConstructer.createdTower.GetComponent<TowerManager>().towerAreaImage.color = whiteColorWithNoAlpha;
            }
            else if (touchAreaCollider) {
                GameManager.Instance.gameElementsCanvas.ActivatePanel(GameElementsPanels.TOWERINFO);
                GameManager.Instance.towerConstructer.createdTower.GetComponent<TowerManager>().towerAreaImage.color = redColorWithAlpha;
            }
            else {
                GameManager.Instance.gameElementsCanvas.ActivatePanel(GameElementsPanels.TOWERINFO);
                GameManager.Instance.towerConstructer.createdTower.GetComponent<TowerManager>().towerAreaImage.color = whiteColorWithAlpha;
            }

            // On release: over UI cancels with true, a blocked spot cancels with false, and a free
            // spot builds; isTowerSelected is cleared here only on a successful build.
            if (Input.GetMouseButtonUp(0)) {
                if (isTowerDragBegin) {
                    GameManager.Instance.gameElementsCanvas.ActivatePanel(GameElementsPanels.TOWERSPLANEL);
                    isTowerDragBegin = false;
                }
                if (!IsPointerOverUIObject()) {
                    if (!touchAreaCollider) {
                        isTowerSelected = false;
                        GameManager.Instance.towerConstructer.createdTower.GetComponent<TowerManager>().TowerBuilt(false);
                        EndTutorial();
                    }
                    else {
                        StartCoroutine(GameManager.Instance.gameElementsCanvas.towersPanel.GetComponent<TowersPanelManager>().CancelBuiltTower(false));
                        Debug.Log("Cant build Tower: " + touchAreaCollider.name);
                    }
                }
                else {
                    StartCoroutine(GameManager.Instance.gameElementsCanvas.towersPanel.GetComponent<TowersPanelManager>().CancelBuiltTower(true));
                    Debug.Log("Cant build Tower on UI");
                }
            }
        }
        else if (Input.GetMouseButtonUp(0)) {
            touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Selection tests only the point under the pointer, on a separate layer mask from
            // placement.
            Collider2D col = Physics2D.OverlapPoint(touchPos, 16384);
            if (col) {
                if (col.tag.Equals("Tower")) {
                    // The previously selected tower is deselected first so only one stays
                    // highlighted.
                    if (GameManager.Instance.gameElementsCanvas.selectedTower != null) {
                        GameManager.Instance.gameElementsCanvas.selectedTower.GetComponent<TowerManager>().TowerDeSelected();
                    }
                    col.GetComponent<TowerManager>().TowerSelected();
                    GameManager.Instance.gameElementsCanvas.selectedTower = col.gameObject;
                    // The tower refreshes the attribute panel values before the panel is shown.
                    GameManager.Instance.gameElementsCanvas.selectedTower.SendMessage("UpdateTowerAttributesPanelVariables");
                    GameManager.Instance.gameElementsCanvas.ActivatePanel(GameElementsPanels.TOWERATTIRIBUTESPANEL);
                }
                else {
                    if (!IsPointerOverUIObject()) {
                        GameManager.Instance.gameElementsCanvas.ActivatePanel(GameElementsPanels.TOWERSPLANEL);
                    }
                }
            }
            else {
                if (!IsPointerOverUIObject()) {
                    GameManager.Instance.gameElementsCanvas.ActivatePanel(GameElementsPanels.TOWERSPLANEL);
                }
            }
        }
        else {
            zoomCameraImage.SetActive(false);
        }
    }

    public void InitOverLapBoxVariables(Vector2 offset, Vector2 size) {
        overlapBoxCenterOffset = offset;
        overlapBoxSize = size;
    }

    /// <summary>
    /// Raycasts through every EventSystem raycaster at the mouse position; any hit counts as over
    /// UI, including non-interactive graphics.
    /// </summary>
    private bool IsPointerOverUIObject() {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    /// <summary>
    /// With touches present it checks pointer id 0, otherwise the mouse pointer.
    /// </summary>
    private bool CheckIsTouchOverUI() {
        if (Input.touchCount > 0) {
            if (EventSystem.current.IsPointerOverGameObject(0)) {
                //UI OK
                Debug.Log("UI");
                return true;
            }
            else {
                Debug.Log("Not UI");
                return false;
                //UI is Not Ok
            }
        }
        else {
            if (EventSystem.current.IsPointerOverGameObject()) {
                //UI OK
                return true;
            }
            else {
                return false;
                //UI is Not Ok
            }
        }
    }

    /// <summary>
    /// Each cycle shows the hand at the first tower button, enables its child, glides to the map's
    /// first child over 1 s, hides, and resets scale; showTutorial is checked only at the start of
    /// each roughly 1.75 s cycle.
    /// </summary>
    private IEnumerator AnimateTutorialHand() {
        yield return new WaitForSeconds(0.25f);
        while (showTutorial) {
            tutorialHand.GetComponent<SpriteRenderer>().enabled = true;
            tutorialHand.transform.GetChild(0).gameObject.SetActive(false);
            tutorialHand.transform.position = GameManager.Instance.gameElementsCanvas.towersPanel.transform.GetComponent<TowersPanelManager>().towerButtonAttributes[0].towerButton.gameObject.transform.position;
            tutorialHand.transform.DOScale(0.75f, 0.25f);
            yield return new WaitForSeconds(0.25f);
            tutorialHand.transform.GetChild(0).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.25f);
            tutorialHand.transform.DOMove(GameManager.Instance.createdMap.transform.GetChild(0).position, 1);
            yield return new WaitForSeconds(1f);
            tutorialHand.GetComponent<SpriteRenderer>().enabled = false;
            yield return new WaitForSeconds(0.25f);
            tutorialHand.transform.DOScale(1f, 0.01f);
        }
    }

    /// <summary>
    /// Safe to call repeatedly; only the first call hides the hand.
    /// </summary>
    private void EndTutorial() {
        if (showTutorial) {
            tutorialHand.SetActive(false);
            showTutorial = false;
        }
    }
}
