/*
 * A HUD panel that mirrors Game.Instance.gameScore each frame: the score digits, the bomb count
 * and whether the bomb button is shown. Start wires the bomb button to Game.BombTouch, so Game's
 * Awake must already have set Instance. Game calls it to mirror the button sideways and to shift
 * the top bar by the banner height. Tutorial objects are toggled by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllPanel : MonoBehaviour {
	private const int TOP_OFFSET_PIXEL_HEIGHT = 54;
	[SerializeField]
	private GameObject top = null;
	[SerializeField]
	private SMSpriteNumber scoreNumber = null;
	[SerializeField]
	private SMSpriteNumber bombNumber = null;
	[SerializeField]
	private Transform buttonTrans = null;
	[SerializeField]
	private SMAnimationButton bombButton = null;
	[SerializeField]
	private GameObject[] tutorialObjects = null;

	public void Start() {
		bombButton.SetTouchBeginFunc (Game.Instance.BombTouch);

		foreach (GameObject obj in tutorialObjects) {
			obj.SetActive (false);
		}
	}

	public void InitButtonPos(bool left) {
		// The product of +1 (left) or -1 (right) and x is positive only when the button sits on
		// the other side, so x is negated once; repeating the call with the same argument changes
		// nothing.
		if ((left ? 1 : -1) * buttonTrans.localPosition.x > 0) {
			Vector3 pos = buttonTrans.localPosition;
			pos.x *= -1;
			buttonTrans.localPosition = pos;
		}
	}
	
	public void Update() {
		GameScore gameScore = Game.Instance.gameScore;

		// Score is shown multiplied by 1000 and redrawn only when the value changes.
		if (scoreNumber.number != gameScore.score * 1000) {
			scoreNumber.UpdateNumber (gameScore.score * 1000);
		}
		if (bombNumber != null) {
			if (bombNumber.number != gameScore.bombNum) {
				bombNumber.UpdateNumber (gameScore.bombNum);
			}
		}

		// ボタン有効状態切り替え
		if (gameScore.bombNum > 0) {
			if (bombButton.gameObject.activeSelf == false) {
				bombButton.gameObject.SetActive (true);
			}
		} else {
			if (bombButton.gameObject.activeSelf) {
				bombButton.gameObject.SetActive (false);
			}
		}
	}

	public void SetTopPos(int offset) {
		Vector3 pos = top.transform.localPosition;
		top.transform.localPosition = new Vector3 (pos.x, 586 - (Constants.SCREEN_HEIGHT * offset / Screen.height), pos.z);
	}

	public int GetTopSize() {
		return 108;
	}

	public void TutorialObjectDisp(int num) {
		if (tutorialObjects != null && 0 <= num && num < tutorialObjects.Length) {
			tutorialObjects [num].SetActive (true);
		}
	}
	public void TutorialObjectDispOff() {
		if (tutorialObjects != null) {
			foreach (GameObject obj in tutorialObjects) {
				obj.SetActive (false);
			}
		}
	}
}
