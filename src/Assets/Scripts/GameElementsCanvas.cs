/*
 * Switches the in-game tower UI between the tower list, the attributes panel and the info panel
 * using 0.2 second CanvasGroup fades. ActivatePanel only starts an AnimatePanel coroutine. Each
 * branch fades its target group in and the other group out, waits for the fade to finish, and only
 * then deactivates the hidden panels, so no object is switched off mid-fade. Going back to the
 * tower list also deselects the selected tower. The caller must start AnimateWarningText as a
 * coroutine; it shows a short-lived message.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class GameElementsCanvas : MonoBehaviour
{


    public GameObject towersPanel;
    public GameObject towerAttiributesPanel;
    public GameObject towerInfoPanel;

	public CanvasGroup towerAttiributesCanvasGroup;
	public CanvasGroup towerInfoCanvasGroup;
    public CanvasGroup warningInfoText;

    public GameObject selectedTower;

    GameObject currentPanel;

	// Use this for initialization
	void Start ()
    {
        // A near-instant fade to 0 hides the warning at start without deactivating it.
        warningInfoText.DOFade(0, 0.01f);
        ActivatePanel(GameElementsPanels.TOWERSPLANEL);
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void ActivatePanel(GameElementsPanels currPanel)
    {
        switch (currPanel)
        {
            case GameElementsPanels.TOWERSPLANEL:
                StartCoroutine(AnimatePanel(GameElementsPanels.TOWERSPLANEL));
                break;

            case GameElementsPanels.TOWERATTIRIBUTESPANEL:
                  StartCoroutine(AnimatePanel(GameElementsPanels.TOWERATTIRIBUTESPANEL));
                break;

            case GameElementsPanels.TOWERINFO:
                    StartCoroutine(AnimatePanel(GameElementsPanels.TOWERINFO));
                break;
        }
    }



    /// <summary>
    /// Timeline: fades in over 0.5 s, holds until 1 s after the call, then fades out over 0.5 s, so
    /// the text is gone about 1.5 s after the call. The text sits on the group's first child.
    /// </summary>
    public IEnumerator AnimateWarningText(string info)
    {
        (warningInfoText.transform.GetChild(0).GetComponent<Text>()).text = info;
        warningInfoText.DOFade(1, 0.5f);
        yield return new WaitForSeconds(1);
        warningInfoText.DOFade(0, 0.5f);
        yield break;
    }

    IEnumerator AnimatePanel(GameElementsPanels currPanel)
    {
        switch(currPanel)
        {

            case GameElementsPanels.TOWERSPLANEL:
                if (selectedTower)
                {
                    selectedTower.GetComponent<TowerManager>().TowerDeSelected();
                }
                towerAttiributesCanvasGroup.DOFade(0, 0.2f);
				towerInfoCanvasGroup.DOFade(0, 0.2f);
                yield return new WaitForSeconds(0.2f);
				towerAttiributesCanvasGroup.gameObject.SetActive(false);
                towerAttiributesPanel.SetActive(false);
                towerInfoPanel.SetActive(false);
                break;

            case GameElementsPanels.TOWERATTIRIBUTESPANEL:
                towerAttiributesPanel.SetActive(true);
                towerAttiributesCanvasGroup.DOFade(1, 0.2f);
                towerInfoCanvasGroup.DOFade(0, 0.2f);
                yield return new WaitForSeconds(0.2f);
                towerInfoPanel.SetActive(false);
                break;

            case GameElementsPanels.TOWERINFO:
                towerInfoPanel.SetActive(true);
                // Fills the panel from the selected tower, read through GameManager's canvas
                // reference, before the panel fades in.
                towerInfoPanel.GetComponent<TowerInfoPanel>().SetTowerInfos(GameManager.Instance.gameElementsCanvas.selectedTower);
                towerInfoCanvasGroup.DOFade(1, 0.2f);
                towerAttiributesCanvasGroup.DOFade(0, 0.2f);
                yield return new WaitForSeconds(0.2f);
                towerAttiributesPanel.SetActive(false);
                break;
        }
        yield break;
       
    }
	
}
