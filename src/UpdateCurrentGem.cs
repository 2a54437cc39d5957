using UnityEngine;
using UnityEngine.UI;

public class UpdateCurrentGem : MonoBehaviour
{
    public Text currentGemText;
	// Use this for initialization
	void Start ()
    {
        currentGemText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Refreshed every frame; does nothing if this object has no Text.
        if(currentGemText != null)
        {
            currentGemText.text = (GameConstants.Instance.GetPlayerGem()).ToString();
           
        }
	}
   
}
