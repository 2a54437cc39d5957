using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TowersPanelScrollViewHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

	public ScrollRect scrollRect;

	void Start () {
		// If none is assigned, it falls back to a ScrollRect on the same object.
		if(scrollRect == null) {
			scrollRect = GetComponent<ScrollRect>();
		}
	}
	
	void Update () {
	}

    ///////If the pointer enters the scroll view scroll rect becomes true /////////
    public void OnPointerEnter(PointerEventData p) {
        scrollRect.enabled = true;
    }

    ///////If the pointer exits from scroll view scroll rect becomes false /////////
    public void OnPointerExit(PointerEventData p) {
        // Scrolling works only while the pointer is over the view. Leaving it sets the drag flag
        // that TowersPanelButton clears on pointer down.
        scrollRect.enabled = false;
        GameManager.Instance.playerController.isTowerDragBegin = true;
    }
}
