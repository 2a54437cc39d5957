/*
 * Produces a gyroscope-driven parallax effect. Each frame, the y rotation rate slides three
 * background layers sideways, and each layer has its own rate and limit. The x rotation rate moves
 * the camera up and down within a bound derived from the screen and background proportions. The
 * shift methods tween the layers to fixed left, centre or right spots and set isShifting to pause
 * the gyro layer updates for the tween's duration. The camera keeps following the gyro during a
 * shift.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ParallaxMovement : MonoBehaviour
{
    public GameObject distance5Elements;
    public GameObject distance4Elements;
    public GameObject distance3Elements;

    public GameObject referenceBg;

    /// <summary>
    /// These limits serve both as clamps and as shift targets; their 4:2:1 ratio matches the
    /// per-frame factors 0.02, 0.01 and 0.005, so layer 5 moves most.
    /// </summary>
    private float distance5Treshold = 2f;
    private float distance4Treshold = 1f;
    private float distance3Treshold = 0.5f;

    private float gyroDeltaY;
    private float gyroDeltaX;
    private float gyroXTresh;
    private bool isShifting;

    private GameObject mainCam;

    void Start()
    {
        Input.gyro.enabled = true;
        mainCam = Camera.main.gameObject;
        // The camera aspect is divided by the background collider's aspect, minus 1, halved,
        // scaled by 10, minus 0.2. For example, 0.5625 against 0.5 gives 0.125, then 0.0625, 0.625
        // and finally 0.425. If the screen is not wide enough relative to the background, the
        // result is zero or negative and vertical tilt is disabled.
        gyroXTresh = ((Camera.main.aspect / (referenceBg.GetComponent<BoxCollider2D>().size.x / referenceBg.GetComponent<BoxCollider2D>().size.y))-1) / 2 * 10 - 0.2f;
    }

    void Update()
    {
        // Skipping gyro updates during a shift keeps them from fighting the layer tweens.
        if (!isShifting)
        {
            UpdateBgElements();
        }
        UpdateGyroX();
    }

    public void ShiftLeft(float shiftTime)
    {
        StartCoroutine(ShiftLeftCoroutine(shiftTime));
    }

    public void ShiftRight(float shiftTime)
    {
        StartCoroutine(ShiftRightCoroutine(shiftTime));
    }

    public void ShiftCenter(float shiftTime)
    {
        StartCoroutine(ShiftCenterCoroutine(shiftTime));
    }

    IEnumerator ShiftLeftCoroutine(float shiftTime)
    {
        isShifting = true;

        // Shifts tween local x while the gyro update moves world position, so both agree only when
        // the layers' parents sit at the origin.
        distance5Elements.transform.DOLocalMoveX(-distance5Treshold, shiftTime);
        distance4Elements.transform.DOLocalMoveX(-distance4Treshold, shiftTime);
        distance3Elements.transform.DOLocalMoveX(-distance3Treshold, shiftTime);
        // Waiting the tween's length means gyro control resumes only after the layers reach their
        // targets.
        yield return new WaitForSeconds(shiftTime);

        isShifting = false;
    }

    IEnumerator ShiftCenterCoroutine(float shiftTime)
    {
        isShifting = true;

        distance5Elements.transform.DOLocalMoveX(0f, shiftTime);
        distance4Elements.transform.DOLocalMoveX(0f, shiftTime);
        distance3Elements.transform.DOLocalMoveX(0f, shiftTime);
        yield return new WaitForSeconds(shiftTime);

        isShifting = false;
    }

    IEnumerator ShiftRightCoroutine(float shiftTime)
    {
        isShifting = true;

        distance5Elements.transform.DOLocalMoveX(distance5Treshold, shiftTime);
        distance4Elements.transform.DOLocalMoveX(distance4Treshold, shiftTime);
        distance3Elements.transform.DOLocalMoveX(distance3Treshold, shiftTime);
        yield return new WaitForSeconds(shiftTime);

        isShifting = false;
    }

    void UpdateGyroX()
    {
        gyroDeltaX = Input.gyro.rotationRate.x;
        // A non-positive bound means there is no vertical slack, so the camera is left alone.
        if (gyroXTresh > 0)
        {
            // Rates of 0.1 or less are ignored as noise.
            if (Mathf.Abs(gyroDeltaX) > 0.1f)
            {
                // The step is per frame, not scaled by deltaTime; a rate of 2 moves the camera
                // 0.03 units each frame.
                mainCam.transform.position += new Vector3(0, gyroDeltaX * 0.015f, 0);
                // The camera's y is clamped to the range from -gyroXTresh to +gyroXTresh.
                if (mainCam.transform.position.y < -gyroXTresh)
                {
                    mainCam.transform.position = new Vector3(mainCam.transform.position.x, -gyroXTresh, mainCam.transform.position.z);
                }
                else if (mainCam.transform.position.y > gyroXTresh)
                {
                    mainCam.transform.position = new Vector3(mainCam.transform.position.x, gyroXTresh, mainCam.transform.position.z);
                }
            }
        }
    }

    void UpdateBgElements()
    {
        gyroDeltaY = Input.gyro.rotationRate.y;
        if (Mathf.Abs(gyroDeltaY) > 0.1f)
        {
            // A rate of 1 moves this layer 0.02 units per frame, clamped to ±2.
            distance5Elements.transform.position += new Vector3(gyroDeltaY * 0.02f, 0, 0);
            if (distance5Elements.transform.position.x < -distance5Treshold)
            {
                // Clamping also resets the layer's world y to 0, not only x.
                distance5Elements.transform.position = new Vector3(-distance5Treshold, 0, distance5Elements.transform.position.z);
            }
            else if (distance5Elements.transform.position.x > distance5Treshold)
            {
                distance5Elements.transform.position = new Vector3(distance5Treshold, 0, distance5Elements.transform.position.z);
            }


            // This middle layer moves half as fast as layer 5 and is clamped to ±1.
            distance4Elements.transform.position += new Vector3(gyroDeltaY * 0.01f, 0, 0);
            if (distance4Elements.transform.position.x < -distance4Treshold)
            {
                distance4Elements.transform.position = new Vector3(-distance4Treshold, 0, distance4Elements.transform.position.z);
            }
            else if (distance4Elements.transform.position.x > distance4Treshold)
            {
                distance4Elements.transform.position = new Vector3(distance4Treshold, 0, distance4Elements.transform.position.z);
            }


            // The nearest-named layer moves a quarter as fast as layer 5 and is clamped to ±0.5.
            distance3Elements.transform.position += new Vector3(gyroDeltaY * 0.005f, 0, 0);
            if (distance3Elements.transform.position.x < -distance3Treshold)
            {
                distance3Elements.transform.position = new Vector3(-distance3Treshold, 0, distance3Elements.transform.position.z);
            }
            else if (distance3Elements.transform.position.x > distance3Treshold)
            {
                distance3Elements.transform.position = new Vector3(distance3Treshold, 0, distance3Elements.transform.position.z);
            }
        }
    }
}
