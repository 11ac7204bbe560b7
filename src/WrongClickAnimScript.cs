/*
 * Plays a two-step effect. Side_1 appears first and Side_2 follows 0.15 seconds later. The object
 * destroys itself 0.3 seconds after that, about 0.45 seconds after Start.
 */
using AlneZo;
using System.Collections;
using UnityEngine;

public class WrongClickAnimScript : MonoBehaviour
{
    public GameObject Side_1;
    public GameObject Side_2;

    void Start()
    {
        Side_1.SetActive(false);
        Side_2.SetActive(false);

        StartCoroutine(StartAnimation());
    }

    IEnumerator StartAnimation()
    {
        Side_1.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        Side_2.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        Destroy(gameObject);
    }
}
