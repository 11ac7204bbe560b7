using AlneZo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectedObjectAnimScript : MonoBehaviour
{
    public Vector3 TargetPoint;
    private bool isCollected;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(StartAnimation());
    }

    private IEnumerator StartAnimation()
    {
        float elapsedTime = 0f;
        float time = 1.5f;
        while (elapsedTime <= time)
        {
            // Lerps from the current position each frame, so it moves faster as the ratio grows
            // and goes past the target when it exceeds 1.
            transform.position = Vector3.LerpUnclamped(transform.position, TargetPoint, (elapsedTime / time) );
            // Steps by the frame's time, so the flight lasts 1.5 seconds at any frame rate.
            elapsedTime += Time.deltaTime;
            // Coins are added once, half a second into the flight, and not when it ends.
            if (elapsedTime >= 0.5f && !isCollected)
            {
                isCollected = true;
                CoinManager.Instance.AddCoins(PhoenixStoreModel.CollectObjectCoin);
            }

            yield return null;
        }

        Destroy(gameObject);
    }
}
