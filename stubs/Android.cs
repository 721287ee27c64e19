/*
 * Plain stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI) and
 * the small device behind it: every call is logged as "android <class>.<method>(<args>)". The
 * device knows the current activity, Uri.parse, Intent and its chooser, the ad size in pixels,
 * the share plug-in (it logs the share) and the yes/no dialog plug-in, whose dialog is held until
 * the host answers it with AndroidDevice.AnswerDialog.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	/// <summary>A Java object: its class and the values it was made with.</summary>
	public class AndroidJavaObject : IDisposable {
		internal string className;
		internal object[] values;

		public AndroidJavaObject(string className, params object[] args) {
			this.className = className;
			values = args ?? new object[0];
		}

		public void Call(string methodName, params object[] args) {
			AndroidDevice.Call(this, methodName, args);
		}

		public T Call<T>(string methodName, params object[] args) {
			return Result<T>(AndroidDevice.Call(this, methodName, args));
		}

		/// <summary>A static method of the object's class.</summary>
		public void CallStatic(string methodName, params object[] args) {
			AndroidDevice.Call(this, methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args) {
			return Result<T>(AndroidDevice.Call(this, methodName, args));
		}

		public T GetStatic<T>(string fieldName) {
			return Result<T>(AndroidDevice.GetStatic(this, fieldName));
		}

		/// <summary>No Java reference is held, so there is nothing to release.</summary>
		public void Dispose() {
		}

		/// <summary>The class's short name and its values, e.g. Uri("market://...").</summary>
		public override string ToString() {
			return className.Substring(className.LastIndexOf('.') + 1) + "(" + AndroidDevice.Describe(values) + ")";
		}

		static T Result<T>(object result) {
			return result == null ? default(T) : (T)result;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}
	}

	/// <summary>Thread attachment and local frames have nothing to hold here; the calls are logged.</summary>
	public static class AndroidJNI {
		public static int AttachCurrentThread() {
			Engine.Log("android AndroidJNI.AttachCurrentThread()");
			return 0;
		}

		public static int PushLocalFrame(int capacity) {
			Engine.Log("android AndroidJNI.PushLocalFrame(" + capacity + ")");
			return 0;
		}

		public static IntPtr PopLocalFrame(IntPtr result) {
			Engine.Log("android AndroidJNI.PopLocalFrame(" + result + ")");
			return IntPtr.Zero;
		}
	}

	/// <summary>The device behind the bridge; the host answers its dialog.</summary>
	public static class AndroidDevice {
		const float density = 2f;

		class Dialog {
			internal object type;
			internal string objName;
			internal string yesMethod;
			internal string noMethod;
		}

		static Dialog dialog;

		static AndroidDevice() {
			Engine.resets.Add(Reset);
		}

		/// <summary>Answers the pending dialog: its yes or no method, if it has one, is sent to the
		/// named object as the Java side's UnitySendMessage would, with the dialog type as the
		/// message. False when no dialog is pending.</summary>
		public static bool AnswerDialog(bool yes) {
			if (dialog == null) {
				return false;
			}
			Dialog d = dialog;
			dialog = null;
			Engine.Log("android dialog " + (yes ? "yes" : "no"));
			string method = yes ? d.yesMethod : d.noMethod;
			if (!string.IsNullOrEmpty(method)) {
				string message = Convert.ToString(d.type);
				Engine.Log("android UnitySendMessage(" + Describe(new object[] { d.objName, method, message }) + ")");
				GameObject target = GameObject.Find(d.objName);
				if (target != null) {
					target.SendMessage(method, message);
				}
			}
			return true;
		}

		public static void Reset() {
			dialog = null;
		}

		internal static object GetStatic(AndroidJavaObject owner, string fieldName) {
			Engine.Log("android " + owner.className + "." + fieldName);
			if (owner.className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") {
				return new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			}
			return null;
		}

		internal static object Call(AndroidJavaObject target, string methodName, object[] args) {
			if (args == null) {
				args = new object[0];
			}
			Engine.Log("android " + target.className + "." + methodName + "(" + Describe(args) + ")");
			switch (target.className + "." + methodName) {
			case "android.net.Uri.parse":
				return new AndroidJavaObject("android.net.Uri", args[0]);
			case "android.content.Intent.createChooser":
				return new AndroidJavaObject("android.content.Intent", "android.intent.action.CHOOSER", args[0], args[1]);
			case "com.google.android.gms.ads.AdSize.getHeightInPixels":
				return (int)((int)target.values[1] * density);
			case "jp.co.papaya.android.unityplugin.ShareUtility.execTweet":
				Engine.Log("share tweet text=" + args[0] + " url=" + args[1] + Image(args[2]));
				return null;
			case "jp.co.papaya.android.unityplugin.ShareUtility.execFB":
				Engine.Log("share facebook url=" + args[0] + " text=" + args[1] + Image(args[2]));
				return null;
			case "jp.co.papaya.android.unityplugin.DialogUtility.showYesNoDialog":
				dialog = new Dialog();
				dialog.type = args[0];
				dialog.objName = (string)args[5];
				dialog.yesMethod = (string)args[6];
				dialog.noMethod = (string)args[7];
				return null;
			case "jp.co.papaya.android.unityplugin.DialogUtility.dismissDialog":
				dialog = null;
				return null;
			}
			return null;
		}

		static string Image(object path) {
			return " image=" + path + " exists=" + (path != null && File.Exists((string)path));
		}

		internal static string Describe(object[] args) {
			List<string> parts = new List<string>();
			foreach (object a in args) {
				if (a == null) {
					parts.Add("null");
				} else if (a is string) {
					parts.Add("\"" + a + "\"");
				} else {
					parts.Add(a.ToString());
				}
			}
			return string.Join(", ", parts);
		}
	}
}
