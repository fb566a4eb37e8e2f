// Scene builders for the editor tools and the small parts, opened with `load NAME`: LevelDesigner
// (the level designer with a few assets in its sets, the points parent, brush and camera sample),
// OpenWorld (the open-world tile editor: nine stage tiles with their borders and texts, the camera
// sample, the assets root and shape categories) and Tools (the on-screen console, the finger that
// follows a touch, the animation-event sound, the rotator and a cooldown meter per kind).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    class ToolsData { public int[] perks; public float[] perkMaxCDs; public Dictionary<string, int> designer; public JsonElement shapes; }

    static void LevelDesignerScene()
    {
        var data = Data<ToolsData>("Tools");
        var designer = Make<LevelDesigner>("LevelDesigner");
        foreach (var set in data.designer)
            typeof(Level).GetField(set.Key).SetValue(designer.objects, Enumerable.Range(0, set.Value).Select(i => Child($"{set.Key}{i}", null)).ToArray());
        designer.PointsParent = Child("Points", null).transform;
        Fill(designer, designer.transform);
        Make<LevelDesignerTool>("LevelDesignerTool").leveldesigner = designer;
    }

    static void OpenWorldScene()
    {
        var data = Data<ToolsData>("Tools");
        var world = Make<OpenWorld>("OpenWorld");
        var tiles = Child("Stages", null).transform;
        world.stages = Enumerable.Range(1, 9).Select(i => (Transform)Make<RectTransform>("Stage" + i, tiles)).ToArray();
        world.bordersRect = world.stages.Select(s => Make<RectTransform>("BorderRect", s)).ToArray();
        world.borders = world.stages.Select(s => Make<Image>("Border", s)).ToArray();
        world.info = world.stages.Select(s => Make<Text>("Info", s)).ToArray();
        world.camSample = Child("CamSample", null).transform;
        world.assetsRoot = Child("AssetsRoot", null).transform;
        world.assetsRoot.tag = "assetsRoot";
        world.guideColor = Enumerable.Repeat(Color.gray, 8).ToArray();
        world.levelShape = (List<LevelShapes>)Value(typeof(List<LevelShapes>), data.shapes, new List<LevelShapes>());
        foreach (var category in world.levelShape)
            category.Shape = Enumerable.Range(0, 2).Select(i =>
            {
                var shape = Make<SpriteRenderer>($"{category.name}{i}", world.assetsRoot);
                Make<SpriteRenderer>("Part", shape.transform);
                return new Shapes { name = shape.name, obj = shape.gameObject };
            }).ToList();
        Fill(world, null);
    }

    static void Tools()
    {
        var data = Data<ToolsData>("Tools");
        GameManager.PlayerPerks.Perks = data.perks;
        GameManager.PlayerPerks.CurrentPerkMaxCDs = data.perkMaxCDs;
        Make<Camera>("Camera", null, "MainCamera");
        Make<ScreenConsole>("ScreenConsole");
        var capture = Make<Capture>("Capture");
        capture.finger = Make<RectTransform>("finger", capture.transform).gameObject.AddComponent<Animator>();
        var fx = Make<AnimationFX>("AnimationFX");
        Fill(fx, fx.transform);
        Make<CodeStage.AntiCheat.Examples.ActRotatorExample>("Rotator");
        for (int kind = 1; kind <= 4; kind++)
        {
            var meter = Make<CDCounter>("Cooldown" + kind);
            meter.CDType = kind;
            meter.PerkID = 1;
            Fill(meter, meter.transform);
        }
    }
}
