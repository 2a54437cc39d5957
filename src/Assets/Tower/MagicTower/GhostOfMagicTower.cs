/*
 * A ghost that walks one opponent path and damages what it touches. Start finds the waypoint
 * closest to the ghost across every path in the opponent generator, then picks at random whether
 * to walk from there toward index 0 or toward the last waypoint. It tweens along that slice at
 * constant speed and destroys itself at the end. Each Enemy-tagged collider entering its trigger
 * takes ghostDamage through OpponentManager, credited to relatedTower; if currentRenderer is set,
 * a coroutine flips it to face the horizontal movement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GhostOfMagicTower : MonoBehaviour 
{
    public TowerManager relatedTower;
    public SpriteRenderer currentRenderer;

    Vector3[] waypoints;
    List<Vector3> currentWaypoints;
    List<Vector3> selectedWaypoints;

    int waypointOrderingIndex;
    int closestWaypointIndex;
    int totalWaypoints;
    private bool goingLeft;
    public int ghostDamage = 1;
    /// <summary>
    /// Starts at 1000, so only waypoints nearer than 1000 units can be chosen; if none is,
    /// selectedWaypoints stays null.
    /// </summary>
    private float currentWaypointDistance = 1000;

    private float curXPos, prevXPos;
	// Use this for initialization
	void Start () {
        GetClosestWaypoint();
        DeclareGhostPath();
        if(currentRenderer != null)
        {
            StartCoroutine(CheckDirection());
        }
    }

    void GetClosestWaypoint()
    {

        for (int i = 0; i < GameManager.Instance.opponentGenerator.totalPathCount; i++)
        {
            currentWaypoints = GameManager.Instance.opponentGenerator.pathVariables[i].Wps;
            foreach (var item in currentWaypoints)
            {
                // Strict less-than keeps the first of equally close waypoints, in path order then
                // list order.
                if(Vector2.Distance(item, transform.position) < currentWaypointDistance)
                {
                    currentWaypointDistance = Vector2.Distance(item, transform.position);
                    closestWaypointIndex = currentWaypoints.IndexOf(item);
                    selectedWaypoints = currentWaypoints;
                    totalWaypoints = currentWaypoints.Count;
                }
            }
        }

    }

    void DeclareGhostPath()
    {

        if (UnityEngine.Random.Range(0, 100) < 50)
        {
            goingLeft = true;
        }
        else
        {
            goingLeft = false;

        }
       
        waypointOrderingIndex = 0;
        if (goingLeft)
        {
            // Going left copies from the closest index down to 0, e.g. closest 3 gives [3, 2, 1,
            // 0].
            waypoints = new Vector3[closestWaypointIndex + 1];

            for (int i = closestWaypointIndex; i >= 0; i--)
            {
                waypoints[waypointOrderingIndex] = selectedWaypoints[i];
                waypointOrderingIndex++;
            }
        }
        else
        {
            GetComponent<SpriteRenderer>().flipX = true;

            // Going right copies from the closest index to the end, e.g. closest 3 of 8 gives 5
            // points, indices 3 to 7.
            waypoints = new Vector3[totalWaypoints - closestWaypointIndex];

            for (int i = closestWaypointIndex; i < totalWaypoints; i++)
            {
                waypoints[waypointOrderingIndex] = selectedWaypoints[i];
                waypointOrderingIndex++;
            }
        }

            

        
        // SetSpeedBased turns 10 into units per second, so a longer slice takes longer.
        transform.DOPath(waypoints, 10).SetSpeedBased().SetEase(Ease.Linear).OnComplete(OnCompleteDestroy);
    }

    void OnCompleteDestroy()
    {
        Destroy(this.gameObject);
    }

    IEnumerator CheckDirection()
    {
        while (true)
        {
            curXPos = transform.position.x;

            yield return new WaitForEndOfFrame();

            // prevXPos starts at 0, so the first check compares against x = 0; moving right sets
            // flipX true.
            if (curXPos > prevXPos)
            {
                currentRenderer.flipX = true;
            }
            else if (curXPos < prevXPos)
            {
                currentRenderer.flipX = false;
            }

            prevXPos = curXPos;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Enemy"))
        {
            collision.gameObject.GetComponent<OpponentManager>().OpponentGetHit(ghostDamage, relatedTower);
        }
    }


}
