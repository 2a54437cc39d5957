/*
 * Passes a click on this object's collider to the scene's MainMenuManager as one of three event
 * kinds set in the Inspector. The manager is found by the GameObject name "MainMenuManager" in
 * Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;

public class MainMenuButtonPressed : MonoBehaviour
{
    public MainMenuManager mainMenuManager;
    public MainMenuButtonEvents
	mainMenuButtonEvent = MainMenuButtonEvents.NONE;
    public MarketButtonEvents marketButtonEvent = MarketButtonEvents.NONE;
    public SelectLevelButtonEvents selectLevelButtonEvent = SelectLevelButtonEvents.NONE;
    void Start()
    {
        mainMenuManager = GameObject.Find("MainMenuManager").GetComponent<MainMenuManager>();

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The first non-NONE field wins, in the order main menu, market, level select. If all three
    /// are NONE, the level-select overload still runs with NONE, which matches none of its cases.
    /// </summary>
    void OnMouseUpAsButton()
    {
        if (mainMenuButtonEvent != MainMenuButtonEvents.NONE)
        {
	               // Only the main-menu overload is a coroutine, so it has to go through
	               // StartCoroutine or its body never runs.
	               StartCoroutine(mainMenuManager.ButtonPressed(mainMenuButtonEvent));
        }
        else if (marketButtonEvent != MarketButtonEvents.NONE)
        {
            mainMenuManager.ButtonPressed(marketButtonEvent);
        }
        else
        {
            mainMenuManager.ButtonPressed(selectLevelButtonEvent);
        }
    }




}
