/*
 * Collection screen that fills slots with the cards the player has earned. The player pages
 * through three pages with the arrow buttons or the scroll view, and back returns to the menu.
 * Button only records which button was pressed; UpdateImpl acts on it in its next run.
 */
using UnityEngine;

public class Collection : SceneBase {

	const int BUTTON_NONE = -1;
	const int BUTTON_BACK = 0;
	const int BUTTON_LEFT = 1;
	const int BUTTON_RIGHT = 2;

	[SerializeField]
	SMAnimationButton[] btnArray;

	[SerializeField]
	ScrollPlane pageBase;

	[SerializeField]
	GameObject[] cardArray;

	[SerializeField]
	GameObject[] cardPrefabArray;


	int select;
	int page;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void StartImpl() {
		for (int i = 0; i < btnArray.Length; i++) {
			SMAnimationButton smButton = btnArray[i];
			// Each button's id is its index, so btnArray must be ordered like the BUTTON_
			// constants.
			smButton.id = i;
			smButton.SetSelectedFunc(Button);
		}

		for (int i = 0; i < cardArray.Length; i++) {
			// cardArray, cardPrefabArray and cityCard are read by the same index, so the other two
			// need at least cardArray.Length entries.
			if (App.playerRecord.cityCard[i]) {
				GameObject prefab = (GameObject)Instantiate(cardPrefabArray[i]);
            prefab.transform.SetParent(cardArray[i].transform, false);
			}
		}

		select = BUTTON_NONE;
		page = 0;

		btnArray[BUTTON_LEFT].gameObject.SetActive(false);

		// フェードイン開始
		App.fader.ExecFadeIn(0.5f);
	}

	protected override void UpdateImpl() {
		// The page follows the scroll view every frame, and the arrows hide at the ends, so pages
		// run from 0 to 2.
		page = pageBase.GetVPage();
		if (btnArray[BUTTON_LEFT].gameObject.activeSelf != (page > 0)) {
			btnArray[BUTTON_LEFT].gameObject.SetActive((page > 0));
		}
		if (btnArray[BUTTON_RIGHT].gameObject.activeSelf != (page < 2)) {
			btnArray[BUTTON_RIGHT].gameObject.SetActive((page < 2));
		}

		if ((select == BUTTON_NONE) || (select == BUTTON_BACK)) {
			// バックキーがおされたらスタート画面へ
			if (backKey || (select == BUTTON_BACK)) {
				App.soundManager.PlaySE(Constants.SE_CANCEL);
				StartLoadSceneCoroutine("menu");
			}
			return;
		}

		App.soundManager.PlaySE(Constants.SE_SELECT);
		if (select == BUTTON_LEFT) {
			page--;
		}
		else if (select == BUTTON_RIGHT) {
			page++;
		}
		select = BUTTON_NONE;

		pageBase.ScrollVPage(page,0.5f);
	}

	//----------------------------------
	// ボタンが押された
	// btn : ボタン
	//----------------------------------
	public bool Button(SMAnimationButton btn) {
		select = btn.id;

		return true;
	}
}
