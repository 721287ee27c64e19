/*
 * Shows one tutorial hint from a set of child panels, marks that hint as seen in the player record
 * and sets SMAnimationButton.freeze while it is up; DispOff reverses both.
 */
using UnityEngine;

public class Advice : MonoBehaviour {

	[SerializeField]
	GameObject[] commentArray;

	[SerializeField]
	GameObject child;

	float dispTime;

	public void Awake() {
		this.gameObject.SetActive(false);
	}

	public void DispOn(int comment) {
		if ((commentArray != null) && (0 <= comment) && (comment < commentArray.Length)) {
			this.gameObject.SetActive(true);
			commentArray[comment].SetActive(true);
			SMAnimationButton.freeze = true;

			App.playerRecord.tutorial[comment] = true;

			dispTime = 0f;
		}
	}

	public void Update() {
		dispTime += Time.deltaTime;
	}

	public void DispOff() {
		// Taps in the first second after DispOn are ignored; dispTime is reset by DispOn and only
		// grows in Update while the object is active.
		if (dispTime < 1f) {
			return;
		}

		this.gameObject.SetActive(false);
		foreach (GameObject obj in commentArray) {
			if (obj) {
				obj.SetActive(false);
			}
		}
		SMAnimationButton.freeze = false;
	}

	public void Offset(float x,float y) {
		if (child) {
			RectTransform rt = (RectTransform)child.transform;
			rt.anchoredPosition = new Vector2(x,y);
		}
	}
}
