/*
 * Logs each 2D collider inside its trigger every physics step and, unless isLightMove is set,
 * appends its name to lightAreaObjects, repeats included.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightCircleAreaScript : MonoBehaviour
{

    private void OnTriggerStay2D(Collider2D collision)
    {
            Debug.Log(ALL_STRINGS_CLASS.LightAreaLogPrefix + collision.gameObject.name);
        if (!PlayingScirpt.Instance.isLightMove)
            PlayingScirpt.Instance.lightAreaObjects.Add(collision.gameObject.name);


    }


}
