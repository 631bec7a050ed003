/*
 * Rotates this object about its z axis so that it comes to rest on a chosen item. A start call
 * reads the item index from gameItemNumber at position temp. It builds a target angle of
 * randomTime full turns plus that item's offset, turning backward when plus is false. A coroutine
 * then eases the rotation toward that target, or sets it at once. anglePerItem is only set in
 * Start, so a start call made before Start runs computes every item offset as zero.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpinWheelnew : MonoBehaviour
{
    public List<int> prize;
    public List<AnimationCurve> animationCurves;
    private float anglePerItem;
    public int randomTime;
    private int itemNumber;
    public int[] gameItemNumber;
    public int temp;
    private float maxAngle;
    public float swNum;
    public bool plus = true;
    void Start()
    {
        // Each of the prize.Count items gets an equal slice, so 8 prizes give 45 degrees each. An
        // empty list makes this float division infinite rather than throwing.
        anglePerItem = 360f / prize.Count;
    }
    void WheelSpin()
    {

    }

    public void startRotation(String number, int wheelIndex)
    {
        itemNumber = gameItemNumber[temp];
        if (plus)
        {
        // With randomTime 3, item 2 and 45 degrees per item, the target is 1080 + 90 = 1170
        // degrees.
        maxAngle = 360 * randomTime + (itemNumber * anglePerItem);
        }
        else
        {
            // With plus false the full turns are negative, so the same values give -1080 + 90 =
            // -990, which is a backward spin to the same item position.
            maxAngle = -360 * randomTime + (itemNumber * anglePerItem);
        }
        // The duration scales with the number of turns: swNum 1.5 and randomTime 3 spin for 4.5
        // seconds.
        StartCoroutine(SpinTheWheel(swNum * randomTime, maxAngle, number, wheelIndex));
        
    }

    public void startRotationImmediate(String number,int wheelIndex)
    {
        itemNumber = gameItemNumber[temp];
        if (plus)
        {
            maxAngle = 360 * randomTime + (itemNumber * anglePerItem);
        }
        else
        {
            maxAngle = -360 * randomTime + (itemNumber * anglePerItem);
        }
        // A zero duration means the loop in SpinTheWheel never runs, so the wheel jumps straight
        // to the target angle.
        StartCoroutine(SpinTheWheel(0, maxAngle, number, wheelIndex));
    }

    IEnumerator SpinTheWheel(float time, float maxAngle,String number, int wheelIndex)
    {
        float timer = 0.0f;
        float startAngle = transform.eulerAngles.z;
        // The target becomes the sweep still to cover from the current rotation. startAngle is
        // added back whenever an angle is applied.
        maxAngle = maxAngle - startAngle;

        int animationCurveNumber = 0;


        while (timer < time)
        {
            // animationCurveNumber stays 0, so the first curve drives the spin. Its value at
            // normalized time timer/time scales the sweep, so a curve ending at 1 lands on the
            // target.
            float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
            transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
            timer += Time.deltaTime;
            yield return 0;
        }

        // The final angle is set exactly after the loop, because the last frame's timer can stop
        // short of time and the curve may not have reached 1.
        transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
        
    }
}
