/*
 * Static helpers that reach Android Java code through Unity's JNI bridge. Share calls and the
 * yes/no dialog call static methods on plugin classes, passing object and method names through.
 * The store search starts a VIEW intent in a chooser on the current activity, and the review link
 * opens through Application.OpenURL.
 */
using UnityEngine;

public class ShareManager
{
	public static void Tweet(string message, string url, string imagePath, string objName, string methodName)
	{
		// The Java class handle is released when the using block ends.
		using (AndroidJavaClass jcls_Activity = new AndroidJavaClass("jp.co.papaya.android.unityplugin.ShareUtility"))
		{
			jcls_Activity.CallStatic("execTweet", message, url, imagePath, objName, methodName);
		}
	}

	public static void FaceBookShare(string message, string url, string imagePath, string objName, string methodName)
	{
		using (AndroidJavaClass jcls_Activity = new AndroidJavaClass("jp.co.papaya.android.unityplugin.ShareUtility"))
		{
			jcls_Activity.CallStatic("execFB", url, null, imagePath, objName, methodName);
		}
	}

	public static void PapayaShare()
	{
		// The pushed local frame holds the JNI local references made below; finally pops it even
		// when a Java call throws, which is only logged.
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame(0);
		try
		{
			using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					using (AndroidJavaClass cls_Uri = new AndroidJavaClass("android.net.Uri"))
					{
						using (AndroidJavaObject obj_Uri = cls_Uri.CallStatic<AndroidJavaObject>("parse", "market://search?q=pub:SampleStudio"))
						{
							using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", new object[ ]{"android.intent.action.VIEW", obj_Uri}))
							{
								// createChooser is static on Intent; CallStatic on the instance
								// resolves it on the object's class.
								obj_Activity.Call("startActivity", intent.CallStatic<AndroidJavaObject>("createChooser", intent, "Select application"));
								intent.Dispose();
							}
							obj_Uri.Dispose();
						}
						cls_Uri.Dispose();
					}
					obj_Activity.Dispose();
				}
				cls_UnityPlayer.Dispose();
			}
		} catch (System.Exception e)
		{
			Debug.Log(e.Message);
		} finally
		{
			AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
		}
	}

	public static void AppReview(string url)
	{
		Application.OpenURL(url);
	}

	//Pre系//
	public static void ConfirmDialogShow(string title, string message, string objName, string yesMethod, string noMethod)
	{

		// DialogDestroy passes the same type value to dismissDialog, so both must stay equal.
		int type = 0x01;


		using (AndroidJavaClass jcls_Activity = new AndroidJavaClass("jp.co.papaya.android.unityplugin.DialogUtility"))
		{
			// Button labels are fixed here, and message goes before title in the argument order.
			jcls_Activity.CallStatic("showYesNoDialog", type, message, title, "はい", "いいえ", objName, yesMethod, noMethod);
		}
	}

	public static void DialogDestroy()
	{
		int type = 0x01;
		using (AndroidJavaClass jcls_Activity = new AndroidJavaClass("jp.co.papaya.android.unityplugin.DialogUtility"))
		{
			jcls_Activity.CallStatic("dismissDialog",type);
		}
	}
}
