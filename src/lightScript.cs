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

            // The fade is Sqr * 0.36 a second, whatever the frame rate: at 60 fps each frame
            // removes about 0.29, so 7 reaches 0 in about 24 frames (0.4 s). The object is
            // destroyed once intensity reaches 0.
            gameObject.GetComponent<Light>().intensity -= Time.deltaTime * Sqr * 0.36f;
            if (gameObject.GetComponent<Light>().intensity <= 0)
            {
                Destroy(gameObject);
            }
        }

    }
}
