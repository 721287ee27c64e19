/*
 * Title screen: buttons numbered from 1 start share coroutines, and any tap, click or space press
 * leads to the menu.
 */
using UnityEngine;

public class Title : SceneBase {

	[SerializeField]
	private SMAnimationButton[] btnArray;


	// MonoBehaviour Funcs

	protected override void StartImpl() {

		for( int i = 0; i < btnArray.Length; i++ ) {
			SMAnimationButton btn = btnArray[i];
			btn.id = i + 1;
			btn.SetSelectedFunc( TitleButton );
		}
		btnArray[btnArray.Length - 1].gameObject.SetActive( false );

		App.AdIconDisp();
		App.soundManager.PlayBGM( Constants.BGM_MENU, true );
		App.fader.ExecFadeIn( 0.5f );
	}


	protected override void UpdateImpl() {
		if( backKey ) {
			Application.Quit();
		}

		bool isTouched = false;
		// Free input counts only while SMAnimationButton.IsCold() returns true.
		if( SMAnimationButton.IsCold() ) {
			if( Input.GetKey( "space" ) ) {
				isTouched = true;
			}

			if( Input.GetMouseButton( 0 ) ) {
				isTouched = true;
			}

			if( Input.touchCount > 0 ) {
				isTouched = true;
			}
		}

		if( isTouched ) {
			App.AdIconHide();
			App.soundManager.PlaySE( Constants.SE_START );
			StartLoadSceneCoroutine( "menu" );
			App.fader.ExecFadeOut( 0.5f );		// (フェードを)促進する(笑)
		}
	}


	// selected func

	public bool TitleButton( SMAnimationButton btn ) {

		// Button ids match the SHARE_ID constants, so id 1 tweets and id 2 shares to Facebook; the
		// review id returns before any sound or share.
		if( btn.id == SHARE_ID_REVIEW ) {
			return true;
		}

		App.soundManager.PlaySE( Constants.SE_SELECT );
		StartCoroutine( Share( btn.id ) );

		return true;
	}
}
