/*
 * Entry scene: initialises the app, fades out, and loads the game when a saved stage exists,
 * otherwise the title.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {

	public IEnumerator Start() {
		SceneBase.AppInit();

		App.fader.ExecFadeOut( 0.5f );

		AsyncOperation async;
		if( App.playerRecord.stage > 0 ) {
			async = Application.LoadLevelAsync( "game" );
		} else {
			async = Application.LoadLevelAsync( "title" );
		}
		yield return async;
    }


 	public void Update() {
	}
}
