/*
 * Singleton wrapper over Google Mobile Ads that holds at most one banner and one interstitial.
 * Init stores a default ad unit that is used whenever a call passes none; without one, creating
 * ads does nothing. An interstitial is loaded by ReadyInterstitialAd, checked with
 * IsReadyInterstitialAd and dropped after DispInterstitialAd, so each showing needs a new ready
 * call.
 */
using UnityEngine;

public class AdMobController {

   private GoogleMobileAds.Api.BannerView bannerView;
   private GoogleMobileAds.Api.InterstitialAd interstitial;

   protected AdMobController() {         // instance生成の禁止
   }
   private static string unitId = null;

   private static AdMobController instance = null;
   static readonly GoogleMobileAds.Api.AdSize bannerSize = GoogleMobileAds.Api.AdSize.Banner;
   /// <summary>
   /// AdMobControllerのインスタンス生成
   /// </summary>
   public static AdMobController Instance {
      get {
         if (instance == null) {
            instance = new AdMobController();
         }
         return instance;
      }
   }

   public void Init(string unitId) {
      AdMobController.unitId = unitId;
   }

   /// <summary>
   /// アドモブのバナー広告を作成する
   /// </summary>
   public void CreateBannerAd(CommonDefinitions.ScreenPosition screenPos,string unitId = null) {
	   // A unitId argument overrides the stored default for this call only.
	   if (unitId == null) {
		   unitId = AdMobController.unitId;
	   }
	   if (unitId == null) {
		return;
	   }
      // The banner is created and loaded only once; later calls just show it again, and screenPos
      // then has no effect.
      if (this.bannerView == null) {
         GoogleMobileAds.Api.AdPosition position = GoogleMobileAds.Api.AdPosition.Top;
         switch (screenPos) {
            case CommonDefinitions.ScreenPosition.Top: {
               position = GoogleMobileAds.Api.AdPosition.Top;
               break;
            }
            case CommonDefinitions.ScreenPosition.Bottom: {
               position = GoogleMobileAds.Api.AdPosition.Bottom;
               break;
            }
         }
         this.bannerView = new GoogleMobileAds.Api.BannerView(unitId, bannerSize, position);
         GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
            .AddTestDevice("YOUR_TEST_DEVICE_ID")
            .Build();
         this.bannerView.LoadAd(request);
      }
      this.bannerView.Show();
   }

   /// <summary>
   /// バナー広告のサイズを取得する
   /// </summary>
   public int GetBannerHeight() {
      // Asks the Android side for the pixel height of the fixed banner size on the current
      // activity; the using blocks release the Java references.
      using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
	  using (var unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
	  using (var adSize = GoogleMobileAds.Android.Utils.GetAdSizeJavaObject(bannerSize)) {
         return adSize.Call<int>("getHeightInPixels", unityActivity);
      }
   }

   /// <summary>
   /// 用意しておく
   /// </summary>
   /// <param name="unitId">Unit identifier.</param>
   public void ReadyInterstitialAd(string unitId = null) {
	   // A call while an interstitial is already held, loaded or not, does nothing.
	   if (this.interstitial == null) {
		   if (unitId == null) {
			   unitId = AdMobController.unitId;
		   }
		   if (unitId == null) {
			   return;
		   }
		   this.interstitial = new GoogleMobileAds.Api.InterstitialAd(unitId);
		   GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
			   .AddTestDevice("YOUR_TEST_DEVICE_ID")
			   .Build();
		   this.interstitial.LoadAd(request);
	   }
   }
   public bool IsReadyInterstitialAd() {
	   if (this.interstitial != null) {
		   return this.interstitial.IsLoaded();
	   }
	   return false;
   }
   public void DispInterstitialAd() {
	   if (this.interstitial == null) {
		   return;
	   }
      this.interstitial.Show();
	   // Clearing the reference lets the next ReadyInterstitialAd request a fresh ad.
	   this.interstitial = null;
   }
}
