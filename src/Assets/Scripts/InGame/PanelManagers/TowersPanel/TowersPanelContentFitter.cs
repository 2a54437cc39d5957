/*
 * Sizes a grid of tower buttons to the container's width and scrolls it one row at a time with up
 * and down buttons. ShapeLayout sets the cell size and the content height. Start then records that
 * same height and the viewport height, which limit scrolling to the range from 0 to contentHeight
 * minus scrollviewHeight. Rows are counted as the number of children divided by two, rounded up.
 * Because of ExecuteInEditMode, Start also reshapes the layout inside the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TowersPanelContentFitter : MonoBehaviour {

    public GridLayoutGroup layoutGroup;
    public RectTransform currentTransform;
    public RectTransform scrollViewTransform;
    public GameObject upButton;
    public GameObject downButton;

    int constantColumnSize;
    int childCount;

    float scrollviewHeight;
    float contentHeight;


    void Start() {
        ShapeLayout();
        childCount = transform.childCount;
        scrollviewHeight = scrollViewTransform.rect.size.y;
        // Example: 5 children, a cell height of 150 and a spacing of 10 give 3 rows, so 3*150 +
        // 3*10 = 480.
        contentHeight = Mathf.CeilToInt(childCount / 2f) * layoutGroup.cellSize.y + Mathf.CeilToInt(childCount / 2f) * layoutGroup.spacing.y;
        currentTransform.anchoredPosition = new Vector2(currentTransform.anchoredPosition.x, 0);
        upButton.SetActive(false);
        // The down button appears only when the content is at least as tall as the viewport.
        if (scrollviewHeight > Mathf.CeilToInt(childCount / 2f) * layoutGroup.cellSize.y + Mathf.CeilToInt(childCount / 2f) * layoutGroup.spacing.y) {
            downButton.SetActive(false);
        }
        else {
            downButton.SetActive(true);
        }
    }

    void Update() {
    }

    public void DownButtonPressed() {

        upButton.SetActive(true);

        // Steps down one row (cell height plus spacing) and clamps at the maximum. Example: a
        // content height of 480 and a viewport of 300 give a maximum of 180, so a step of 160 from
        // 160 reaches 320 and is clamped to 180.
        if(currentTransform.anchoredPosition.y < (contentHeight - scrollviewHeight)){
            currentTransform.anchoredPosition += new Vector2(0, layoutGroup.cellSize.y + layoutGroup.spacing.y);
            if (currentTransform.anchoredPosition.y > contentHeight - scrollviewHeight) {
                currentTransform.anchoredPosition = new Vector2(currentTransform.anchoredPosition.x, contentHeight - scrollviewHeight);
            }
        }

        if (currentTransform.anchoredPosition.y >= contentHeight - scrollviewHeight) {
            downButton.SetActive(false);
        }
    }

    public void UpButtonPressed() {

        downButton.SetActive(true);

        // Mirrors DownButtonPressed, stepping up one row and clamping at 0, which hides the up
        // button.
        if (currentTransform.anchoredPosition.y > 0) {
            currentTransform.anchoredPosition -= new Vector2(0, layoutGroup.cellSize.y + layoutGroup.spacing.y);
            if (currentTransform.anchoredPosition.y < 0) {
                currentTransform.anchoredPosition = new Vector2(currentTransform.anchoredPosition.x, 0);
            }
        }

        if (currentTransform.anchoredPosition.y <= 0) {
            upButton.SetActive(false);
        }
    }

    //For the handling the number of tower elements that are drawn on the scroll view, it eliminates the margin between the edges and
    //makes it solid 
    void ShapeLayout() {
        childCount = transform.childCount;
        // Cell width is the container width divided by constraintCount, minus three spacings, and
        // cell height is 1.5 times the width. Example: a width of 600, 2 columns and a spacing of
        // 10 give cells 270 wide and 405 tall.
        layoutGroup.cellSize = new Vector2(
                                            (currentTransform.rect.size.x / layoutGroup.constraintCount) - (layoutGroup.spacing.x * 3f), 
                                            ((currentTransform.rect.size.x / layoutGroup.constraintCount) - (layoutGroup.spacing.x * 3f)) * 1.5f);
        currentTransform.sizeDelta = new Vector2(
                                            currentTransform.sizeDelta.x,
                                            Mathf.CeilToInt(childCount / 2f) * layoutGroup.cellSize.y + Mathf.CeilToInt(childCount / 2f) * layoutGroup.spacing.y);

    }
}
