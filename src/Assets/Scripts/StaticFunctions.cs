/*
 * Applies app-wide settings in the first instance: a 60 fps target, no screen sleep, and
 * SA.Analytics.Google tracking except in the Windows editor. The object is then kept across scene
 * loads.
 */
using UnityEngine;
using System;

public class StaticFunctions : MonoBehaviour
{

    public static StaticFunctions Instance;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;

            Application.targetFrameRate = 60;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			if(Application.platform != RuntimePlatform.WindowsEditor)
			{
				SA.Analytics.Google.Manager.StartTracking();
			}

		}
		else
		{
			Destroy(gameObject);
		}
        DontDestroyOnLoad(gameObject);
    }
	

	// Update is called once per frame
	void Update ()
    {

        if (Input.GetKeyDown(KeyCode.S))
        {
            // Pressing S saves a screenshot whose file name includes a random float, so repeated
            // captures usually get distinct names.
            Application.CaptureScreenshot("ScreenShot" + UnityEngine.Random.Range(0.0f, 1000000.0f).ToString() + ".png");
        }
	}
}
