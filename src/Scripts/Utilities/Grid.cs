using UnityEngine;

/// <summary>
/// Holds only gridNum; it has no behaviour of its own.
/// </summary>
public class Grid : MonoBehaviour 
{
    public int gridNum;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
