// Stand-in for the share plug-in (the phone's share sheet): prints what would be shared.
public static class SocialNetworks
{
    public static void ShareURL(string title, string url)
    {
        System.Console.WriteLine("SocialNetworks.ShareURL " + title + " " + url);
    }
}
