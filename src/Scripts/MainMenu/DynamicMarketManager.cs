/*
 * Animates a market display made of spinning wheels on a support that slides on and off screen. On
 * enable it starts endless wheel spins. Every frame it moves the support around an ellipse centred
 * on its starting local position and shows the player's gem count. ActivateMArket slides the whole
 * object to the camera's x, and DeactivateMArket slides it off to the right. Both share one tween
 * handle, so starting either kills the other's move, and isActive lets a later activation keep a
 * pending deactivation from hiding the object.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DynamicMarketManager : MonoBehaviour
{
    public GameObject[] mainWheels;
    public GameObject[] middleWheels;
    public GameObject[] backWheels;
    public GameObject[] frontWheels;
    public GameObject wheelsSupport;
    public float speed = -2f;
    public float width = 0.25f;
    public float height = 0.25f;
    public TextMesh currentGem;
    public Tween activationTween;

    private float timeCounter = 0;
    private float x;
    private float y;
    private bool isActive = false;
    private Vector3 supportInitialPos = Vector3.zero;

    void OnEnable()
    {
        // A zero vector marks the start position as not yet captured, so it is read once on the
        // first enable and later enables reuse it.
        if (supportInitialPos == Vector3.zero)
        {
            supportInitialPos = wheelsSupport.transform.localPosition;
        }

        for (int i = 0; i < backWheels.Length; i++)
        {
            // Killing the old tweens first keeps repeated enables from stacking a second endless
            // rotation on the same wheel.
            backWheels[i].transform.DOKill();
            if (i % 2 == 0)
            {
                // SetSpeedBased turns 15 into degrees per second rather than a duration;
                // even-index back wheels turn one way at 15 and odd ones turn the other way at 35.
                backWheels[i].transform.DORotate(new Vector3(0, 0, 359), 15, RotateMode.FastBeyond360).SetSpeedBased().SetLoops(-1).SetEase(Ease.Linear);
            }
            else
            {
                backWheels[i].transform.DORotate(new Vector3(0, 0, -359), 35, RotateMode.FastBeyond360).SetSpeedBased().SetLoops(-1).SetEase(Ease.Linear);
            }
        }

        for (int i = 0; i < frontWheels.Length; i++)
        {
            frontWheels[i].transform.DOKill();
            if (i % 2 == 0)
            {
                frontWheels[i].transform.DORotate(new Vector3(0, 0, 359), 25, RotateMode.FastBeyond360).SetSpeedBased().SetLoops(-1).SetEase(Ease.Linear);
            }
            else
            {
                frontWheels[i].transform.DORotate(new Vector3(0, 0, -359), 25, RotateMode.FastBeyond360).SetSpeedBased().SetLoops(-1).SetEase(Ease.Linear);
            }
        }

        for (int i = 0; i < middleWheels.Length; i++)
        {
            middleWheels[i].transform.DOKill();
            middleWheels[i].transform.DORotate(new Vector3(0, 0, -359), 55, RotateMode.FastBeyond360).SetSpeedBased().SetLoops(-1).SetEase(Ease.Linear);
        }
    }

    void Update()
    {
        SupportSpiralMovement();
        currentGem.text = GameConstants.Instance.GetPlayerGem().ToString();
    }

    public void SupportSpiralMovement()
    {
        // With speed -2 the angle shrinks over time, so the support circles clockwise; with width
        // and height both 0.25 it traces a circle of radius 0.25, one loop about every 3.14
        // seconds (2π / 2).
        timeCounter += Time.deltaTime * speed;

        x = Mathf.Cos(timeCounter) * width;
        y = Mathf.Sin(timeCounter) * height;

        wheelsSupport.transform.localPosition = supportInitialPos + new Vector3(x, y, 0);
    }

    public IEnumerator ActivateMArket()
    {
        isActive = true;
        if (activationTween != null)
        {
            activationTween.Kill();
        }
        for (int i = 0; i < mainWheels.Length; i++)
        {
            // These tweens are not speed-based, so each main wheel makes nearly a full turn in
            // exactly 2.5 seconds, the same time as the slide.
            mainWheels[i].transform.DORotate(new Vector3(0, 0, 359), 2.5f, RotateMode.FastBeyond360).SetEase(Ease.InOutCubic);
        }
        activationTween = gameObject.transform.DOMove(new Vector3(Camera.main.transform.position.x, transform.position.y, transform.position.z), 2.5f).SetEase(Ease.InOutCubic);
        yield return activationTween.WaitForCompletion();
    }

    public IEnumerator DeactivateMArket()
    {
        isActive = false;
        if (activationTween != null)
        {
            activationTween.Kill();
        }
        for (int i = 0; i < mainWheels.Length; i++)
        {
            mainWheels[i].transform.DORotate(new Vector3(0, 0, -359), 2.5f, RotateMode.FastBeyond360).SetEase(Ease.InOutCubic);
        }
        activationTween = gameObject.transform.DOMove(new Vector3(GameManager.Instance.screenRightPoint * 3.5f, transform.position.y, transform.position.z), 2.5f).SetEase(Ease.InOutCubic);
        yield return activationTween.WaitForCompletion();
        // The extra two seconds give ActivateMArket a window to set isActive back to true, in
        // which case the object stays enabled.
        yield return new WaitForSeconds(2f);
        if (!isActive)
        {
            gameObject.SetActive(false);
        }
    }
}
