/*
 * The main menu: the buttons are numbered from 1 and report their id through MenuButton, and the
 * next UpdateImpl acts on it. It loads the matching scene, plays the select sound and fades out;
 * while nothing is picked, the back key returns to the title.
 */
using UnityEngine;

public class Menu : SceneBase
{
	[SerializeField]
	SMAnimationButton[]	btnArray;

	int select;

	protected override void StartImpl()
	{
		for( int i=0 ; i<btnArray.Length ; i++ )
		{
			SMAnimationButton btn = btnArray[i];
			btn.id = (i + 1);
			btn.SetSelectedFunc( MenuButton );
		}

		select = 0;

		// フェードイン
		App.fader.ExecFadeIn( 0.5f );

        if( (App.playerRecord.totalPlayCount > 5) && (App.playerRecord.tutorial[Constants.TUTORIAL_REVIEW_ASK] == false) )
		{
			// The flag is set and saved before asking, so the review request appears only once,
			// after more than five plays.
			App.playerRecord.tutorial[Constants.TUTORIAL_REVIEW_ASK] = true;
			App.SaveGame();
			StartCoroutine( Share(SHARE_ID_REVIEW) );
		}
	}

	protected override void UpdateImpl()
	{
		if( select == 0 )
		{
			if( backKey )
            {
				StartLoadSceneCoroutine( "title", 0.0f );
            }
		}
		else
		{
			switch( select )
			{
			case 1:			// ゲーム
				App.mode = Constants.MODE_NORMAL;
				App.playerRecord.stage = 0;
				Destroy( bg, 0.5f );
				StartLoadSceneCoroutine( "game", 0.5f );
				break;
			case 2:			// アルバム
				StartLoadSceneCoroutine( "collection", 0.25f );
				break;
			case 3:			// オプション
				StartLoadSceneCoroutine( "config", 0.0f );
				break;
			}

			// Clearing the selection stops the scene load from starting again on later frames.
			select = 0;

			App.soundManager.PlaySE( Constants.SE_SELECT );
			App.fader.ExecFadeOut( 0.5f );
		}
	}

	public bool MenuButton( SMAnimationButton btn )
	{
		select = btn.id;
		return true;
	}
}
