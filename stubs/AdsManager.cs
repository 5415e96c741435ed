// Stand-in for the ad plug-in (banner and interstitial ads): each call prints one line naming
// itself, and no ad is shown.
public static class AdsManager
{
    public static void ShowBanner()
    {
        System.Console.WriteLine("AdsManager.ShowBanner");
    }

    public static void ShowAdmobInterstitial()
    {
        System.Console.WriteLine("AdsManager.ShowAdmobInterstitial");
    }

    public static void ShowHeyzapInterstitial()
    {
        System.Console.WriteLine("AdsManager.ShowHeyzapInterstitial");
    }
}
