// Scene builder for the face-recognition case (Face): FaceRecognazation with its nine face slots
// (suspect cards 0 and 5 to 7, witness drawings 1 to 4, the balloon drawing 8), each a card with
// an animated face of four variants per part; the witnesses, dialogues, clock and result pages;
// MiniGameManager on the object tagged Player with the hint menu; the cases are data/Face.json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    class FaceData { public JsonElement levels; }

    static void Face()
    {
        var data = Data<FaceData>("Face");
        var game = Make<FaceRecognazation>("FaceRecognazation");
        game.level = (List<FaceLevel>)Value(typeof(List<FaceLevel>), data.levels, new List<FaceLevel>());
        var cards = Make<RectTransform>("Cards", game.transform);
        game.face = Enumerable.Range(0, 9).Select(slot =>
        {
            var card = Make<Image>("Card" + slot, cards).gameObject;
            var root = Make<Animator>("Face" + slot, card.transform).gameObject;
            var face = new global::Face { card = card, face = Child("Drawing" + slot, root.transform), infoText = Make<Text>("Info" + slot, card.transform) };
            foreach (var (part, variants) in new[] { ("hair", face.hair), ("eye", face.eye), ("nose", face.nose), ("mouth", face.mouth) })
                for (int v = 0; v < 4; v++) variants[v] = Child($"{part}{v}", face.face.transform);
            if (slot < 5) root.AddComponent<FaceParts>().face = face;
            if (slot == 0 || slot > 4)
            {
                var pick = card.AddComponent<Card>();
                pick.faceRecognazation = game;
                pick.myImage = card.GetComponent<Image>();
                pick.highLightColor = Color.yellow;
            }
            return face;
        }).ToList();
        game.faceparts = game.face.Take(5).Select(f => f.face.transform.parent.GetComponent<FaceParts>()).ToArray();
        game.witness = Enumerable.Range(1, 6).Select(i => Make<Image>("Witness" + i, game.transform).gameObject).ToArray();
        game.section = new GameObject[2];
        game.woodArrows = new GameObject[2];
        game.dialogues = new Text[3];
        game.clock = Make<Image>("clock", Child("Clock", game.transform).transform);
        Fill(game, game.transform);

        var hints = Make<MiniGameManager>("MiniGameManager", null, "Player");
        hints.miniGame = game;
        Fill(hints, hints.transform);

        Sounds();
    }
}
