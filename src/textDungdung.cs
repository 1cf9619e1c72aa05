/*
 * Bobs its object up and down after a random start delay, so copies move out of step with each
 * other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class textDungdung : MonoBehaviour
{
    private Vector3 currVec;
    private int iFrame;

    private bool bStart;

    private void Awake()
    {
        bStart = false;
        StartCoroutine(StartOn());
    }

    IEnumerator StartOn()
    {
        // The integer Random.Range(0, 2) yields 0 or 1, so the wait is zero or one second.
        yield return new WaitForSeconds(Random.Range(0, 2));
        bStart = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (bStart)
        {
            currVec = this.transform.localPosition;
            // Each frame adds sin(iFrame × 0.02) × 0.2 to local Y. The offset climbs about 20
            // units over roughly 157 frames, then falls back.
            currVec.y = currVec.y + Mathf.Sin(iFrame * 0.02f) * 0.2f;
            iFrame++;
            transform.localPosition = new Vector3(currVec.x, currVec.y, currVec.z);
        }
        
    }
}
