/*
 * Settings screen: numbers its buttons from 1, stores the id of the last button pressed, and
 * returns to the menu on the back key or the first button.
 */
using UnityEngine;

public class Setting : SceneBase {

	[SerializeField]
	private SMAnimationButton[] btnArray;
	private int select;


	// MonoBehaviour Funcs

	protected override void StartImpl() {

		for( int i = 0; i < btnArray.Length; i++ ) {
			SMAnimationButton btn = btnArray[i];
			btn.id = i + 1;
			btn.SetSelectedFunc( Button );
		}

		select = 0;

		App.fader.ExecFadeIn( 0.5f );
	}


	protected override void UpdateImpl() {

		// select 0 means no button has been pressed yet.
		if( select == 0 || select == 1 ) {
			if( backKey || select == 1  ) {
				StartLoadSceneCoroutine( "menu" );
			}
			return;
		}

	}


	// selected func

	public bool Button( SMAnimationButton btn ) {
		select = btn.id;

		return true;
	}


}
