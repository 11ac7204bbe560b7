/*
 * On start, sets the main camera's orthographic size to 4.98 when its aspect exceeds 2:1.
 */
using UnityEngine;

public class BackgroundScalerScript : MonoBehaviour {   

    // Use this for initialization
    void Start ()
    {
        if(Camera.main.aspect>2)
        {
            Camera.main.orthographicSize =4.98f;
        }
    }   
}
