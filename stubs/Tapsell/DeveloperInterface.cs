// Stand-in for the Tapsell video-ad SDK (DeveloperInterface). An ad service is not rebuilt: this
// answers as a connected network with a video available, and a shown video ends with an award of 1.
using System;

public class DeveloperInterface
{
    public const int VideoPlay_TYPE_SKIPPABLE = 1;
    public const int VideoPlay_TYPE_NON_SKIPPABLE = 2;
    static readonly DeveloperInterface instance = new DeveloperInterface();

    public static DeveloperInterface getInstance() => instance;

    public void init(string appKey) => Console.WriteLine("[Tapsell] init");

    public void checkCtaAvailability(int minimumAward, int videoPlayType, Action<bool, bool> callback) => callback(true, true);

    public void showNewVideo(int minimumAward, int videoPlayType, Action<bool, bool, int> callback)
    {
        Console.WriteLine("[Tapsell] video shown");
        callback(true, true, 1);
    }
}
