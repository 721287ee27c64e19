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

        if( (App.playerRecord.totalPlayCount > 5) && (App.playerRecord.tutorial[1] == false) )
		{
			App.playerRecord.tutorial[1] = true;
			App.SaveGame();
			StartCoroutine( Share(4) );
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
				App.mode = 0;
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

			select = 0;

			App.soundManager.PlaySE( 9 );
			App.fader.ExecFadeOut( 0.5f );
		}
	}

	public bool MenuButton( SMAnimationButton btn )
	{
		select = btn.id;
		return true;
	}
}
