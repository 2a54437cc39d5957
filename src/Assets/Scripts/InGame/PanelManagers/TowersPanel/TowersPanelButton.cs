using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TowersPanelButton : MonoBehaviour, IPointerDownHandler, IPointerClickHandler {

    public TowersPanelManager towersPanelManager;
    Button button;

    void Start () {
        button = GetComponent<Button>();
    }

    void Update () {
    }

    ///////When user selects a tower button this function is raised /////////
    public void OnPointerDown(PointerEventData eventData) {
        // Selection happens on pointer down, before the click opens the info panel. The drag flag
        // cleared here is set again by TowersPanelScrollViewHandler when the pointer leaves the
        // scroll view.
        towersPanelManager.TowerSelected(button);
        GameManager.Instance.playerController.isTowerDragBegin = false;
    }

    ///////When the tower button is clicked, the tower information panel is activated.
    public void OnPointerClick(PointerEventData eventData) {
        GameManager.Instance.gameElementsCanvas.ActivatePanel(GameElementsPanels.TOWERINFO);
    }
}
