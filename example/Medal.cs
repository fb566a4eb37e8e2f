// Scene builder for the medal screen (Medal): MedalManager with its three gifts, the medal each
// opens (four icons per gift), the four medals' names and images, the explosion, and the critic's
// text (Attributes). The code loads it by name from a scene button, as
// HomeManager.Button_LoadLevel("Medal") does.
using UnityEngine;

public static partial class Scenes
{
    static void Medal()
    {
        var medals = Make<MedalManager>("MedalManager");
        medals.gifts = new GameObject[3];
        medals.OpenedMedals = new GameObject[3];
        medals.Names = new GameObject[4];
        medals.MedalImages = new GameObject[4];
        medals.OpenedIcon_0 = new GameObject[4];
        medals.OpenedIcon_1 = new GameObject[4];
        medals.OpenedIcon_2 = new GameObject[4];
        Fill(medals, medals.transform);
        var critic = Make<Attributes>("Attributes");
        Fill(critic, critic.transform);
    }
}
