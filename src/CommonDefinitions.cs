/// <summary>
/// Screen edge at which an ad banner is placed, passed to CreateBannerAd.
/// </summary>
public class CommonDefinitions {
   public enum ScreenPosition {
      Top,
      Bottom,
   }
}
