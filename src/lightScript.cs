using UnityEngine;

public class lightScript : MonoBehaviour
{

    bool Impact;
    public float Sqr;
    // Use this for initialization
    void Start()
    {
        Impact = true;
        gameObject.GetComponent<Light>().intensity = 7;
        // Sqr is intensity squared with the sign kept; here that is 49.
        Sqr = gameObject.GetComponent<Light>().intensity * gameObject.GetComponent<Light>().intensity * (gameObject.GetComponent<Light>().intensity < 0 ? -1 : 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (Impact)
        {

            // Dividing by deltaTime makes the fade faster on faster frames: at 60 fps each frame
            // removes about 0.29, so 7 reaches 0 in about 24 frames. The object is destroyed once
            // intensity reaches 0.
            gameObject.GetComponent<Light>().intensity -= 1 / Time.deltaTime * Sqr * 0.0001f;
            if (gameObject.GetComponent<Light>().intensity <= 0)
            {
                Destroy(gameObject);
            }
        }

    }
}
