/*
 * Hides or destroys short-lived effect objects after a delay. With an Animator, Start sets the
 * delay to the current state's length and reschedules DisableGO, and objects not marked isPooled
 * are also destroyed after that time. OnEnable schedules DisableGO on every enabling, so reused
 * pooled objects hide again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An Utitlity Class to Manage all kinds of False Positive Animation Operations
/// </summary>
public class MiscController : MonoBehaviour 
{
    public bool isPooled;
    private Animator thisAnimator;
    private float animTime;
    public float selfDestroyTime = 2f;

	void Start () {
        thisAnimator = GetComponent<Animator>();
        if(thisAnimator != null)
        {
            selfDestroyTime = thisAnimator.GetCurrentAnimatorStateInfo(0).length;
            // OnEnable runs before Start and has already scheduled DisableGO at the default 2 s;
            // this cancels that call in favour of the clip length.
            CancelInvoke("DisableGO");
            Invoke("DisableGO", selfDestroyTime);
        }
        if(!isPooled)
        {
            if(gameObject.GetComponent<Animator>() != null)
            {
                Destroy(gameObject, GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
            }
            else
            {
                Destroy(gameObject, selfDestroyTime);
            }
           
        }
	}
	
	void Update () {
		
	}
    void OnEnable()
    {
        Invoke("DisableGO", selfDestroyTime);
    }
   
    IEnumerator DestroyObject()
    {
        if(thisAnimator != null)
        {
            yield return new WaitForSeconds(thisAnimator.GetCurrentAnimatorStateInfo(0).length);
        }
        else
        {
            yield return new WaitForSeconds(selfDestroyTime);
        }
        
        gameObject.SetActive(false);
    }
    void DisableGO()
    {
        gameObject.SetActive(false);
    }
}
