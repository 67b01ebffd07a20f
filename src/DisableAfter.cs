/*
 * Deactivates its own GameObject once timeInSec seconds have passed after Start.
 */
using UnityEngine;
using System.Collections;

public class DisableAfter : MonoBehaviour
{
    public float timeInSec = 1.0f;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(DisableSoon(timeInSec));
    }

    IEnumerator DisableSoon(float time)
    {
        // WaitForSeconds counts scaled time, so a zero timeScale delays this.
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }
}
