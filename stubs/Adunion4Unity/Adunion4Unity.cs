// Stand-in for the Adunion banner ads SDK: remembers whether a banner was loaded and where it is shown.
public class Adunion4Unity {
    public static readonly Adunion4Unity Instance = new Adunion4Unity();
    public bool bannerLoaded;
    public int bannerPosition = -1;
    public void preloadBannerAd() => bannerLoaded = true;
    public void showBannerAd(int position) => bannerPosition = position;
}
