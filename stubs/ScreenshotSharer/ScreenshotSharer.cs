// Stand-in for the screenshot-sharing plug-in (FrispGames.Social.ScreenshotSharer). There is no
// device share sheet here: it waits for the frame to end, as the plug-in does to take the
// screenshot, and prints the share it was asked for.
using System;
using System.Collections;

namespace FrispGames.Social
{
    public class ScreenshotSharer
    {
        static readonly ScreenshotSharer instance = new ScreenshotSharer();
        public static ScreenshotSharer Instance() => instance;

        public IEnumerator PostScreenshot(string title, string message)
        {
            yield return null;
            Console.WriteLine($"[Share] {title} | {message}");
        }
    }
}
