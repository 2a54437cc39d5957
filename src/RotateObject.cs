/*
 * Spins the object around Z without end at 10 degrees per second.
 */
using UnityEngine;
using DG.Tweening;

public class RotateObject : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        transform.DORotate(new Vector3(0, 0, 359), 10, RotateMode.FastBeyond360).SetSpeedBased(true).SetLoops(-1).SetEase(Ease.Linear);
    }
}
