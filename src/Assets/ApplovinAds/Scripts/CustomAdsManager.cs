/*
 * Wraps the UM_AdManager interstitial ad calls in a scene singleton. The first instance registers
 * load, fail and close handlers once, initialises the ad manager and requests an ad. The loaded
 * event sets a readiness flag that ShowInterstitial checks. Closing an ad clears the flag and
 * requests the next one. Start, load and show calls do nothing once StanCustomInAppManager reports
 * the no-ads purchase.
 */
using UnityEngine;

public class CustomAdsManager : MonoBehaviour
{


	public static CustomAdsManager Instance;

	bool isInterstitialReady;


	private bool isInterstitialsInited = false;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			Initialize();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void Initialize()
	{
		InitializeInterstitials();
	}

	public void InitializeInterstitials()
	{
		// The guard stops repeat calls from registering the handlers twice. The load request after
		// it runs on every call and does not check the no-ads flag.
		if(!isInterstitialsInited)
		{
			//Register for ad events
			UM_AdManager.OnInterstitialLoaded += HandleOnInterstitialLoaded;
			UM_AdManager.OnInterstitialLoadFail += HandleOnInterstitialLoadFail;
			UM_AdManager.OnInterstitialClosed += HandleOnInterstitialClosed;

			UM_AdManager.Init();
			isInterstitialsInited = true;
		}

		UM_AdManager.LoadInterstitialAd();
	}


	public void StartInterstitial()
	{
        if(!StanCustomInAppManager.Instance.isNoAdsPurchased)
        {
            UM_AdManager.StartInterstitialAd();
        }
	}

	public void LoadInterstitial()
	{
        if(!StanCustomInAppManager.Instance.isNoAdsPurchased)
        {
            Debug.Log("Loading Ads");
            UM_AdManager.LoadInterstitialAd();
        }
	}
		
	public void ShowInterstitial()
	{
		
		{
			Debug.Log("Showing Ads");
            if (!StanCustomInAppManager.Instance.isNoAdsPurchased)
            {
                if (isInterstitialReady)
                {
                    UM_AdManager.ShowInterstitialAd();
                }

                else
                {
                    LoadInterstitial();
                }
            }
		}
	}

	void HandleOnInterstitialClosed()
	{
		Debug.Log("Interstitial Ad was closed");
		isInterstitialReady = false;
		LoadInterstitial();
	}

	void HandleOnInterstitialLoadFail(int errorCode)
	{
		Debug.Log("Interstitial is failed to load. Error Code: " + errorCode);
	}

	void HandleOnInterstitialLoaded()
	{
		Debug.Log("Interstitial ad content ready");
		isInterstitialReady = true;
	}
}
