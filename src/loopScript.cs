using System.Collections;
using System.Collections.Generic;
using AlneZo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class loopScript : MonoBehaviour
{
    public GameObject chosenEffect;
    public float loopTimeLimit = 2f;
    // The effect now shown, kept here so that it goes with this object even if the loop stopped
    // while waiting.
    GameObject effectPlayer;

    void Start()
    {
        PlayEffect();
    }

    public void PlayEffect()
    {
        StartCoroutine(EffectLoop());
    }

    /// <summary>
    /// Each pass spawns one effect, removes it after loopTimeLimit seconds, then starts the next,
    /// so at most one copy exists at a time and this never ends while the object lives.
    /// </summary>
    IEnumerator EffectLoop()
    {
        effectPlayer = Instantiate(chosenEffect, transform.position, transform.rotation);

        yield return new WaitForSeconds(loopTimeLimit);

        Destroy(effectPlayer);

        PlayEffect();
    }

    void OnDestroy()
    {
        Destroy(effectPlayer);
    }
}
