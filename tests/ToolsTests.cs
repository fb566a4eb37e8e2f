/*
 * Opens the LevelDesigner, OpenWorld and Tools scenes and drives them with FightTests.Run commands
 * and direct calls. The checks cover stage markers and stage stepping, posing and releasing
 * assets, laying and wrapping the nine world tiles, placing and sorting shapes, and the screen
 * logger, finger marker, explosion effect, rotator and cooldown meters. A scene loaded with "edit"
 * runs outside play, which changes when assets attach to their markers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The editor tools and small parts (JOBS T1, T2, X1) in their scenes, opened as the example opens them.</summary>
public class ToolsTests : GameTest
{
    static void Run(string command) => FightTests.Run(command);

    [Fact]
    public void The_level_designer_makes_a_stage_of_markers_per_asset_moves_between_stages_and_releases_them()
    {
        Run("load LevelDesigner");
        var designer = Get<LevelDesigner>("LevelDesigner");
        // CreatePoints makes one stage with markers per asset, named by index ("point A 1" for the
        // second house). Marker 0 is parked at y 10000, and the second Passage1 marker sits at
        // (-88,-1,0) on layer 11 with no BoxCollider.
        Run("send LevelDesigner CreatePoints");
        Assert.Single(designer.level);
        Assert.Equal(2, designer.level[0].houseA.Length);
        Assert.Equal("point A 1", designer.level[0].houseA[1].name);
        Assert.Equal(new Vector3(0, 10000, 0), designer.level[0].houseA[0].transform.position);
        Assert.Equal(new Vector3(-88, -1, 0), designer.level[0].Passage1[1].transform.position);
        Assert.Equal(11, designer.level[0].Passage1[1].layer);
        Assert.Null(designer.level[0].Passage1[1].GetComponent<BoxCollider>());

        // Each NextStage adds a stage 300 further along x and moves the brush there. Twelve more
        // presses stop at stage 10, PreviusStage steps back one, and ResetStage returns to 0.
        Run("send LevelDesigner NextStage");
        Assert.Equal(1, designer.currentStage);
        Assert.Equal(2, designer.level.Count);
        Assert.Equal(new Vector3(300, 0, 0), Obj("Stage 1").transform.position);
        Assert.Equal(300f, designer.brush.position.x);
        for (int i = 0; i < 12; i++) Run("send LevelDesigner NextStage");
        Assert.Equal(10, designer.currentStage);
        Run("send LevelDesigner PreviusStage");
        Assert.Equal(9, designer.currentStage);
        Run("send LevelDesigner ResetStage");
        Assert.Equal(0, designer.currentStage);

        // An asset left of the stage window is posed on its marker: parented, scaled, lifted by its pivot.
        var house = designer.objects.houseA[0];
        // At x -400 the house is left of the stage window, so Pose sets it on its marker:
        // parented, scaled to 0.5 and lifted to a local y of 3.95.
        house.transform.position = new Vector3(-400, 0, 0);
        Run("send LevelDesigner Pose");
        Assert.Same(designer.level[0].houseA[0].transform, house.transform.parent);
        Assert.Equal(new Vector3(0.5f, 0.5f, 1), house.transform.localScale);
        Assert.Equal(3.95f, house.transform.localPosition.y, 3);

        // Release empties the level, removes every marker under PointsParent and hands the asset
        // back to the designer.
        Run("send LevelDesigner Release");
        Assert.Empty(designer.level);
        Assert.Equal(0, designer.PointsParent.childCount);
        Assert.Same(designer.transform, house.transform.parent);
    }

    [Fact]
    public void Stage_origins_and_sides_follow_the_stage_steps()
    {
        Run("load LevelDesigner");
        var designer = Get<LevelDesigner>("LevelDesigner");
        // Each side is the stage origin (currentStage × stagesSteps) plus or minus a quarter step:
        // 0 ± 75, then 300 ± 75, then 200 ± 50 once the step is 200.
        Assert.Equal((75, -75), (designer.RightSide(), designer.LeftSide()));
        Run("send LevelDesigner NextStage");
        Assert.Equal((375, 225), (designer.RightSide(), designer.LeftSide()));
        designer.stagesSteps = 200;
        Assert.Equal((250, 150), (designer.RightSide(), designer.LeftSide()));
    }

    [Fact]
    public void The_open_world_lays_nine_tiles_places_points_with_shapes_sorted_by_depth_and_deletes_them()
    {
        Run("load OpenWorld");
        var world = Get<OpenWorld>("OpenWorld");
        // Reset lays a 3×3 grid 100 apart, starting at (-100,100). The middle tile, index 4, is
        // labelled "5" with a yellow border, and CurrentWorldStage reports index 4.
        Run("send OpenWorld Reset");
        Assert.Equal(9, world.world.Count);
        Assert.Equal(new Vector3(-100, 100, 0), world.stages[0].position);
        Assert.Equal("5\n0   0", world.info[4].text);
        Assert.Equal(Color.yellow, world.borders[4].color);
        Assert.Equal(4, world.CurrentWorldStage());

        // Point names have two spaces before the number and count from 0. Tile roots are numbered
        // from 1, so the middle tile is "root 5".
        var point = world.CreatePoint();
        Assert.Equal("point  0", point.name);
        Assert.Equal("root 5", point.transform.parent.name);
        // ChangeShape takes the point name in quotes, the shape's object name and an index; here
        // the point's shapeSort becomes 1.
        Run("send OpenWorld ChangeShape \"point  0\" Houses0 0");
        Assert.Equal(1, world.world[4].asset[0].shapeSort);
        point.transform.position = new Vector3(3, 4, -1.25f);
        // ChangeDepth sets the same sorting order on the sprite and on its child.
        Run("send OpenWorld ChangeDepth \"point  0\"");
        Assert.Equal(12, Get<SpriteRenderer>("Houses0").sortingOrder);
        Assert.Equal(12, Obj("Houses0").transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder);

        // Deleting the point empties the tile's asset list and parks its shape at y 10000 under
        // assetsRoot. RemoveAllShapes returns every shape there.
        Run("send OpenWorld DeletePoint \"point  0\"");
        Assert.Empty(world.world[4].asset);
        Assert.Equal(10000f, Obj("Houses0").transform.position.y);
        Assert.Same(world.assetsRoot, Obj("Houses0").transform.parent);
        Run("send OpenWorld RemoveAllShapes");
        Assert.All(world.levelShape.SelectMany(c => c.Shape), s => Assert.Same(world.assetsRoot, s.obj.transform.parent));
    }

    [Fact]
    public void In_play_the_tiles_wrap_round_the_camera_as_it_leaves_the_middle_tile()
    {
        Run("load OpenWorld");
        var world = Get<OpenWorld>("OpenWorld");
        Run("send OpenWorld Reset");
        // Dragging 120 right takes the camera past the middle tile. The column left behind moves
        // to the far side, giving x 200, 0, 100 in each row, and the tile origin steps to
        // (100,0,0).
        Run("drag CamSample 120");
        Assert.Equal(new[] { 200f, 0, 100, 200, 0, 100, 200, 0, 100 }, world.stages.Select(s => s.position.x));
        Assert.Equal(5, world.CurrentWorldStage());
        Assert.Equal(new Vector3(100, 0, 0), world.lastPosition);
        // A drag down and left wraps both axes, so the tiles cover -200 to 0 on x and y alike.
        Run("drag CamSample -240 -120");
        Assert.Equal(new[] { -200f, -100, 0 }, world.stages.Select(s => s.position.x).Distinct().OrderBy(x => x));
        Assert.Equal(new[] { -200f, -100, 0 }, world.stages.Select(s => s.position.y).Distinct().OrderBy(y => y));
    }

    [Fact]
    public void With_unequal_steps_each_axis_places_and_parks_shapes_by_its_own_step()
    {
        Run("load OpenWorld edit");
        var world = Get<OpenWorld>("OpenWorld");
        // The Y step is set before Reset, so the tiles are laid with it. At y -250 the point keeps
        // its shape on the 600 Y step; at x 200, on the default X step, the shape is parked.
        world.stagesStepsY = 600;
        Run("send OpenWorld Reset");
        var point = world.CreatePoint();
        Run("send OpenWorld ChangeShape \"point  0\" Houses0 0");
        point.transform.position = new Vector3(0, -250, 0);
        Run("send OpenWorld NextStageRight");
        Assert.Same(point.transform, Obj("Houses0").transform.parent);
        point.transform.position = new Vector3(200, 0, 0);
        Run("send OpenWorld NextStageLeft");
        Assert.Same(world.assetsRoot, Obj("Houses0").transform.parent);
    }

    [Fact]
    public void Outside_play_the_stage_buttons_move_the_camera_sample_a_tile_and_every_asset_follows_its_marker()
    {
        Run("load OpenWorld edit");
        var world = Get<OpenWorld>("OpenWorld");
        Run("send OpenWorld Reset");
        // Outside play, the stage buttons move camSample a whole tile and change the current
        // stage.
        Run("send OpenWorld NextStageRight");
        Assert.Equal(100f, world.camSample.position.x);
        Assert.Equal(5, world.CurrentWorldStage());
        Run("send OpenWorld CreatePoint");
        Run("send OpenWorld NextStageLeft");
        Assert.Equal(0f, world.camSample.position.x);
        Run("send OpenWorld CreatePoint");
        // Each tile names its points from 0 again; the path of the current tile's point finds it.
        Run("send OpenWorld ChangeShape \"root 5/point  0\" Trees0 1");
        Assert.Same(Obj("Trees0").transform, world.world[4].asset[0].childShape);
        // Reset clears both tiles' roots and parks the shape placed on a point, which stays usable.
        Run("send OpenWorld NextStageRight");
        Assert.Equal("point  0", Obj("Trees0").transform.parent.name);
        Run("send OpenWorld Reset");
        // No tile roots are left under the world object.
        Assert.Equal(0, world.transform.childCount);
        Assert.Same(world.assetsRoot, Obj("Trees0").transform.parent);
        // A world added with its default guide colours draws its guides.
        var added = Scenes.Make<OpenWorld>("World");
        added.camSample = world.camSample;
        added.SendMessage("OnDrawGizmos");
        // No errors may be logged while the added world draws its guides.
        Assert.Empty(Host.Errors);

        Run("load LevelDesigner edit");
        var designer = Get<LevelDesigner>("LevelDesigner");
        // In edit, CreatePoints sets each asset on its marker at once, while in play the house
        // needed Pose first.
        Run("send LevelDesigner CreatePoints");
        Assert.Same(designer.level[0].houseA[0].transform, designer.objects.houseA[0].transform.parent);
    }

    [Fact]
    public void The_small_parts_log_on_screen_follow_the_finger_sound_the_explosion_and_rotate()
    {
        Run("load Tools");
        // After one frame the logger is showing. Debug.Log lines are listed in Shown; Hide empties
        // the list, and Show brings back the kept messages.
        var logger = AClockworkBerry.ScreenLogger.Instance;
        Host.Frame();
        Assert.True(logger.ShowLog);
        Debug.Log("shown on screen");
        Assert.Contains("shown on screen", logger.Shown);
        Run("send ScreenConsole Hide");
        Assert.Empty(logger.Shown);
        Run("send ScreenConsole Show");
        Assert.Contains("shown on screen", logger.Shown);

        var finger = Get<Capture>("Capture").finger;
        // A touch at 1000,600 shows the finger at anchored (410,190), and release hides it.
        Run("touch 1000 600");
        Assert.True(finger.GetBool("show"));
        Assert.Equal(new Vector2(410, 190), finger.GetComponent<RectTransform>().anchoredPosition);
        Run("release");
        Assert.False(finger.GetBool("show"));

        Run("send AnimationFX Play Explode");
        Assert.True(Get<AnimationFX>("AnimationFX").Explode.isPlaying);
        // The rotator turns 5 degrees of yaw per second.
        float yaw = Obj("Rotator").transform.eulerAngles.y;
        Host.Seconds(1f);
        Assert.Equal(yaw + 5f, Obj("Rotator").transform.eulerAngles.y, 1);
    }

    [Fact]
    public void A_perk_meter_fills_over_its_cooldown_and_the_others_stand_by_their_conditions()
    {
        Run("load Tools");
        var perk = Get<CDCounter>("Cooldown1");
        // Cooldown1 has a 5 s total, starts cooling down and shows its "false" icon. After 2 s it
        // is 2/5 = 0.4 full; after 6 s it is full and Current holds at 5.
        Assert.Equal(5f, perk.Total);
        Assert.Equal(1, perk.IsCoolingDown);
        Assert.Same(perk.Icon_False, perk.Image_icon.sprite);
        Host.Seconds(2f);
        Assert.Equal(0.4f, perk.Image_cooldownMeter.fillAmount, 1);
        Host.Seconds(4f);
        Assert.Equal(1f, perk.Image_cooldownMeter.fillAmount);
        Assert.Equal(5f, perk.Current);
        // In slow motion the meter fills by game time.
        perk.Current = 0;
        // At half time scale, 2 s of real time is 1 s of game time, so the meter reads 1/5 = 0.2.
        Time.timeScale = 0.5f;
        Host.Seconds(2f);
        Assert.Equal(0.2f, perk.Image_cooldownMeter.fillAmount, 2);

        // The island meter has a 100 total and a false condition.
        var island = Get<CDCounter>("Cooldown2");
        Assert.False(island.CDCondition);
        Assert.Equal(100f, island.Total);
        // With no player yet the island meter stands by.
        var player = GameManager.Player;
        // Re-enabling it with no player must log no errors. The finally block puts the player back
        // for the code that follows.
        GameManager.Player = null;
        try { island.enabled = false; island.enabled = true; }
        finally { GameManager.Player = player; }
        Assert.Empty(Host.Errors);
    }
}
