/*
 * Plain stand-ins for the ad plug-ins: the Google Mobile Ads Unity plug-in (banner, interstitial,
 * and the Android ad size it measures the banner with) and the i-mobile plug-in (full-screen wall
 * and icon ads). Nothing is shown; each call is logged through Engine.Log.
 */
using UnityEngine;

namespace GoogleMobileAds.Api {

	public class AdSize {
		public static readonly AdSize Banner = new AdSize(320, 50);

		public int Width { get; private set; }
		public int Height { get; private set; }

		AdSize(int width, int height) {
			Width = width;
			Height = height;
		}
	}

	public enum AdPosition {
		Top,
		Bottom,
	}

	/// <summary>No ad is served, so a request carries nothing.</summary>
	public class AdRequest {
		public class Builder {
			public Builder AddTestDevice(string deviceId) {
				return this;
			}

			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}

	public class BannerView {
		string unitId;
		AdPosition position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			unitId = adUnitId;
			this.position = position;
		}

		public void LoadAd(AdRequest request) {
			Engine.Log("ad banner load " + unitId);
		}

		public void Show() {
			Engine.Log("ad banner " + unitId + " " + position);
		}
	}

	public class InterstitialAd {
		string unitId;
		bool loaded;

		public InterstitialAd(string adUnitId) {
			unitId = adUnitId;
		}

		public void LoadAd(AdRequest request) {
			loaded = true;
			Engine.Log("ad interstitial load " + unitId);
		}

		public bool IsLoaded() {
			return loaded;
		}

		/// <summary>Shows the loaded ad once; unloaded, nothing is shown.</summary>
		public void Show() {
			if (loaded) {
				loaded = false;
				Engine.Log("ad interstitial show " + unitId);
			}
		}
	}
}

namespace GoogleMobileAds.Android {

	public class Utils {
		/// <summary>The Java AdSize of the device stand-in, measured in dp.</summary>
		public static AndroidJavaObject GetAdSizeJavaObject(GoogleMobileAds.Api.AdSize adSize) {
			return new AndroidJavaObject("com.google.android.gms.ads.AdSize", adSize.Width, adSize.Height);
		}
	}
}

public class IMobileSdkAdsUnityPlugin {
	public enum AdType {
		BANNER,
	}

	public enum AdAlignPosition {
		CENTER,
	}

	public enum AdValignPosition {
		TOP,
	}

	static int lastViewId;

	static IMobileSdkAdsUnityPlugin() {
		Engine.resets.Add(Reset);
	}

	internal static void Reset() {
		lastViewId = 0;
	}

	public static void registerFullScreen(string publisherId, string mediaId, string spotId) {
		Engine.Log("ad imobile registerFullScreen " + publisherId + " " + mediaId + " " + spotId);
	}

	public static void registerInline(string publisherId, string mediaId, string spotId) {
		Engine.Log("ad imobile registerInline " + publisherId + " " + mediaId + " " + spotId);
	}

	public static void start(string spotId) {
		Engine.Log("ad imobile start " + spotId);
	}

	/// <summary>Shows the full-screen ad of the spot.</summary>
	public static void show(string spotId) {
		Engine.Log("ad imobile show " + spotId);
	}

	/// <summary>Shows an inline ad of the spot in a new view and returns the view's id.</summary>
	public static int show(string spotId, AdType adType, AdAlignPosition alignPosition, AdValignPosition valignPosition) {
		lastViewId++;
		Engine.Log("ad imobile show " + spotId + " " + adType + " " + alignPosition + " " + valignPosition + " view " + lastViewId);
		return lastViewId;
	}

	public static void setVisibility(int adViewId, bool visible) {
		Engine.Log("ad imobile setVisibility " + adViewId + " " + visible);
	}
}
