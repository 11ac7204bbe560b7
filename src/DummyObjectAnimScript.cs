using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AlneZo;
using UnityEngine.UI;

public class DummyObjectAnimScript : MonoBehaviour {
	public Vector3 TargetPoint;
	private bool isCollected;
	// Use this for initialization
	void Start () {
		StartCoroutine (StartAnimation());
	}
	
	IEnumerator StartAnimation()
	{
		// Holds the item in place for one second before it starts flying.
		yield return new WaitForSeconds(1f);
		float scalX= transform.localScale.x;
		Vector3 finalScal= Vector3.zero;

		float elapsedTime = 0;
		float time = 1.5f;
		while (elapsedTime <= time) {
			transform.position = Vector3.LerpUnclamped (transform.position, TargetPoint, (elapsedTime) / time);
			// Steps by the frame's time, so the flight lasts 1.5 seconds at any frame rate.
			elapsedTime += Time.deltaTime;


			if (elapsedTime >= 0.3f) {
				transform.localScale = Vector3.Lerp (transform.localScale, finalScal, (elapsedTime) / time);

			}
			// isCollected limits the coin award to once per item.
			if (elapsedTime >= 0.5f && !isCollected) {
				isCollected = true;
				CoinManager.Instance.AddCoins (PhoenixStoreModel.CollectObjectCoin, false);

			}
			yield return null; //just wait for one frame

		}
		PlayingScirpt.Instance.DummyObjectBasement.SetActive (false);
		Destroy (this.gameObject);
	}
}
