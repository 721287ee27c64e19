/*
 * Base for each scene: Start prepares shared app state and a persistent background, then calls
 * StartImpl, and Update reads the back key each frame, then calls UpdateImpl until a scene change
 * is requested. StartLoadSceneCoroutine sets next, which stops UpdateImpl, so a subclass requests
 * the load only once. Share captures the screen and passes it to ShareManager, and OnShareEnd
 * deletes that capture.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public abstract class SceneBase : MonoBehaviour {

	/// <summary>
	/// Runs App.Init only once, guarded by App.init; the black fader means the first scene starts
	/// covered until it fades in.
	/// </summary>
	public static void AppInit() {
		if( !App.init ) {
			App.Init();
			App.fader.SetColor( Color.black );
		}
	}


	#region Fields

	protected GameObject bg;

	protected bool backKey;		// Androidバックキー用

	protected bool next;		// 次の画面が決まって動かなくなったときにtrue

	#endregion


	#region MonoBehaviour

	public void Start() {
		AppInit();

		// すでにbgが存在するかは循環参照のため調べないとダメ
	   	bg = GameObject.Find( "bg" );
		if( bg == null ) {
			bg = Instantiate( Resources.Load<GameObject>( "Prefabs/bg" ) ) as GameObject;
			// The name is set so the Find above matches this object in later scenes, and
			// DontDestroyOnLoad keeps that single bg across loads.
			bg.name = "bg";
		}
		DontDestroyOnLoad( bg );

		if( !bg.activeSelf ) {
			bg.SetActive( true );
		}

		App.BannerDisp();

		next = false;

		StartImpl();

		// ソーシャル共有したシーンに戻ったとき
		OnShareEnd( null );
	}


	public void Update() {
		// Reset every frame, so backKey is true only on the frame Escape goes down.
		backKey = false;
		if( Input.GetKeyDown( KeyCode.Escape ) ) {
			backKey = true;
		}

		SMAnimationButton.CheckTouch();

		if( !next ) {
			UpdateImpl();
		}
	}


	protected virtual void StartImpl() {}
	protected virtual void UpdateImpl() {}

	#endregion


	#region Work

	protected void StartLoadSceneCoroutine( string sceneName, float delay = 0.0f ) {
		// Set before the coroutine starts, so UpdateImpl stops at once and input held over several
		// frames cannot request the load again.
		next = true;

		StartCoroutine( NextSceneCoroutine( sceneName, delay ) );
	}

	protected IEnumerator NextSceneCoroutine( string sceneName, float delay ) {
		if( delay > 0.0f ) {
			yield return new WaitForSeconds( delay );
		}

		AsyncOperation async = Application.LoadLevelAsync( sceneName );
		yield return async;

		// Leaves the fader fully opaque after loading; Title and Setting fade in from it in
		// StartImpl.
		App.fader.SetAlpha( 1.0f );
	}

	#endregion


	#region Share

	private const string reviewTitle = "お礼とおねがい";
	private const string reviewMessage = "ゼビウス対ご当地怪獣ドキラを遊んでいただきありがとうございます。\nよろしければアプリのレビューで評価をお聞かせください。";
	private static string fileName = "screenshot.png";

	protected const int SHARE_ID_TWEET	= 1;
	protected const int SHARE_ID_FB = 2;
	protected const int SHARE_ID_PAPAYA = 3;
	protected const int SHARE_ID_REVIEW = 4;

	protected IEnumerator Share( int id ) {
		// Waits for the frame to finish rendering before capturing it.
		yield return new WaitForEndOfFrame();

		// Twitter
		if( id == SHARE_ID_TWEET ) {
			Application.CaptureScreenshot( fileName );
			yield return new WaitForEndOfFrame();
			string imagePath = Application.persistentDataPath + "/" + fileName;
			ShareManager.Tweet( Constants.TWITTER_SHARE_MESSAGE, Constants.APPR_URL, imagePath, name, null );
		}

		if( id == SHARE_ID_FB ) {
			Application.CaptureScreenshot( fileName );
			yield return new WaitForEndOfFrame();
			string imagePath = Application.persistentDataPath + "/" + fileName;
			ShareManager.FaceBookShare( Constants.FB_SHARE_MESSAGE, Constants.APPR_URL, imagePath, name, null );
		}

		// パパヤ
		if( id == SHARE_ID_PAPAYA ) {
			ShareManager.PapayaShare();
		}

		if( id == SHARE_ID_REVIEW ) {
			// name and "OnReviewYes" point the confirmation at the public method below.
			ShareManager.ConfirmDialogShow( reviewTitle, reviewMessage, name, "OnReviewYes", null );
		}
	}

	public bool OnReviewYes( string id ) {
		ShareManager.AppReview( Constants.REVIEW_URL );

		return true;
	}

	/// <summary>
	/// Deletes the leftover capture; Start also calls this, so a scene that is entered again after
	/// sharing cleans up.
	/// </summary>
	public bool OnShareEnd( string result ) {
		string path = Application.persistentDataPath + "/" + fileName;
		if( File.Exists( path ) ) {
			Debug.Log( "OnShareEnd:file exist." );
			File.Delete( path );
		}

		return true;
	}

	#endregion

}
