/*
 * Singleton wrapper over the i-mobile plugin for a full-screen wall ad and an inline icon ad, both
 * using the publisher and media ids set by Init. The wall needs a spot id, either readied earlier
 * or passed in. The icon view is created on first display and afterwards only shown or hidden.
 */
using UnityEngine;

public class AdiMobileController {


    public AdiMobileController() {
    }
    private static string publisherId = null;
    private static string mediaId = null;

    private static AdiMobileController instance = null;
    public static AdiMobileController Instance {
        get {
            if (instance == null) {
                instance = new AdiMobileController();
            }
            return instance;
        }
    }

    private string wallSpotId = null;
    /// <summary>
    /// -1 means no icon view has been created yet; Init resets it.
    /// </summary>
    private int iconViewId = -1;

    public void Init(string publisherId, string mediaId) {
        AdiMobileController.publisherId = publisherId;
        AdiMobileController.mediaId = mediaId;
        iconViewId = -1;
    }

    /// <summary>
    /// 全画面広告の準備
    /// </summary>
    public void ReadyWall(string spotId) {
        IMobileSdkAdsUnityPlugin.registerFullScreen(publisherId, mediaId, spotId);
        IMobileSdkAdsUnityPlugin.start(spotId);
        this.wallSpotId = spotId;
    }

    /// <summary>
    /// 全画面広告を開始
    /// </summary>
    public void DispWall(string spotId=null) {
        // With no spotId, the spot from an earlier ReadyWall is shown; a new spotId is readied
        // first; with neither, nothing happens.
        if ((spotId == null) && (wallSpotId != null)) {
        }
        else if (spotId != null) {
            ReadyWall(spotId);
        }
        else {
            return;
        }
        IMobileSdkAdsUnityPlugin.show(wallSpotId);
    }

   /// <summary>
   /// アイコン広告を表示
   /// </summary>
   public void DispIcon(string spotId) {
      // The view id returned by the first show is kept, so later calls and HideIcon only toggle
      // visibility.
      if (iconViewId == -1) {
         IMobileSdkAdsUnityPlugin.registerInline(publisherId, mediaId, spotId);
         IMobileSdkAdsUnityPlugin.start(spotId);
         // show直後にsizeをget／getしても正しく値が取得できない場合があるので注意(データ取得完了前のため)
         iconViewId = IMobileSdkAdsUnityPlugin.show(spotId, IMobileSdkAdsUnityPlugin.AdType.BANNER,
            IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.TOP);
      }
      else {
         IMobileSdkAdsUnityPlugin.setVisibility(iconViewId, true);
      }
   }

   /// <summary>
   /// アイコン広告を非表示
   /// </summary>
   public void HideIcon() {
      if (iconViewId != -1) {
         IMobileSdkAdsUnityPlugin.setVisibility(iconViewId, false);
      }
   }
}
