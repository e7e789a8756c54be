/// <summary>
/// Passes non-empty URLs to the shared NativeCallers instance; null or empty URLs are ignored.
/// </summary>
public class WebViewController
{
    public static void ShowWebView(string url)
    {
        if (url == null || url.Equals(""))
        {
            return;
        }
        Singleton<NativeCallers>.GetInstance().ShowWebView(url);
    }
}
