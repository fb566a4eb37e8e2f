// Scene builders for the home hub: Home (the rooms, the level map, the film page, the shop items,
// the fade between scenes, the timed bars and the upgrade page), Map (the level map on its own,
// where the medal screen goes) and Story (the StoryManager that tells a level's story). The
// stories, items and bars are the project's data in 002_Examples/data.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    class HomeData { public JsonElement[] layers; public JsonElement map; }

    static void Home() => HomeHub(true);
    static void Story() => Stories();
    static void Map() => HomeHub(false);

    static void HomeHub(bool isHome)
    {
        var data = Data<HomeData>("Home");
        var items = Items();
        var bars = Assets<ActivityData>("Activities");

        var home = Make<HomeManager>("HomeManager", null, "GameController");
        home.layer = data.layers.Select(l => (Layers)Apply(new Layers(), l)).ToList();
        home.filmMenu.filmPart = Enumerable.Range(0, 4).Select(p => new FilmPrt
        {
            stars = Enumerable.Range(0, 4).Select(k => Child($"part{p}_star{k}", home.transform)).ToArray(),
            gameKindIcons = Enumerable.Range(0, 5).Select(k => Child($"part{p}_{(GameLevelKind)k}", home.transform)).ToArray()
        }).ToList();
        home.tutorialObjects = new GameObject[7];
        home.allButtons = new GameObject[1];
        home.uiAnimation = new Animator[1];
        home.scrolls = new ScrollRect[1];
        home.shopImages = new Image[3];
        home.currentFilmIcons = new GameObject[4];
        home.lights = new Animator[2];
        home.rays = new Animator[2];
        home.ResultStars = new GameObject[3];
        home.ResultTotalStars = new GameObject[16];
        home.cars = new Animator[2];
        home.scrolledBack = Make<RectTransform>("scrolledBack", home.transform);
        home.all_Techniques = items.Where(i => i.category == ItemCategory.Techninques).ToArray();
        home.tea_asset = items.First(i => i.id == "Tea");
        home.coffee_asset = items.First(i => i.id == "Coffee");
        home.bandage_asset = items.First(i => i.id == "bondage");
        home.fighterLife = bars.First(b => b.id == "heroLife");
        home.activitiesPigeon = bars.First(b => b.id == "pigeon");
        home.storyManager = Stories();
        home.storyManager.enabled = false;
        home.upgradeManager = Make<UpgradeManager>("UpgradeManager");
        Fill(home.upgradeManager, home.upgradeManager.transform);

        var map = home.mapManager = Make<MapManager>("MapManager");
        Apply(map, data.map);
        map.isHome = isHome;
        map.fighterLife = home.fighterLife;
        map.MedalImages = new GameObject[4];
        map.pageImages = new Image[5];
        map.mapItem = new MapItem[20];
        // The tiles stand in the map's main panel, at home in the map page, so opening either sets
        // them up again.
        home.layer[0].page = Child("page", home.transform);
        map.mainPanel = Child("mainPanel", isHome ? home.layer[0].page.transform : map.transform);
        for (int i = 0; i < map.mapItem.Length; i++)
        {
            var tile = map.mapItem[i] = Make<MapItem>("MapItem" + (i + 1), map.mainPanel.transform);
            tile.mapManager = map;
            tile.homeManager = home;
            tile.storyManager = home.storyManager;
            tile.stars = new GameObject[3];
            Fill(tile, tile.transform);
        }
        Fill(map, map.transform);
        Fill(home, home.transform);
        home.SetNames();

        foreach (var item in items)
        {
            var card = Make<Item>("Item_" + item.id);
            card.item = item;
            card.borders = new Image[2];
            Fill(card, card.transform);
        }

        var transition = Make<TransitionFader>("TransitionFader");
        transition.animator = transition.gameObject.AddComponent<Animator>();

        var activities = Make<ActivityManager>("ActivityManager");
        activities.homeManager = home;
        activities.activities = bars.Select(b => new Activity { data = b, ui_image = Make<Image>(b.id + "_bar", activities.transform), ui_text = Make<Text>(b.id + "_text", activities.transform) }).ToList();
        Fill(activities, activities.transform);
    }

    /// <summary>The shop items; their names and features were typed into the Inspector ready for the
    /// left-to-right text renderer.</summary>
    static List<ScriptableItems> Items() => Assets<ScriptableItems>("Items", i => { i.name = i.name.faConvert(); i.feature = i.feature.faConvert(); });

    /// <summary>The StoryManager with the stories of the levels (data/Stories.json) and what its scene
    /// shows them with: texts, answer slots, an actor per ActorKind and a background per BackgroundKind.</summary>
    static StoryManager Stories()
    {
        var stories = Make<StoryManager>("StoryManager");
        stories.story = (List<Story>)Value(typeof(List<Story>), JsonDocument.Parse(Json("Stories")).RootElement, new List<Story>());
        int actors = System.Enum.GetValues(typeof(ActorKind)).Length;
        stories.supportingActors = new GameObject[actors];
        stories.supportingActorsAnimator = new Animator[actors];
        stories.Backgrounds = new GameObject[System.Enum.GetValues(typeof(BackgroundKind)).Length];
        stories.answersObjects = new RectTransform[4];
        stories.actor_image = new Image[1];
        stories.supportinActor_image = new Image[1];
        foreach (var f in new[] { "page1_objects", "page3_0_objects", "page0_objects", "page1_2_objects", "completeAnswers_Objects", "reaction_Objects", "finalizeAssets" })
            typeof(StoryManager).GetField(f).SetValue(stories, new GameObject[1]);
        stories.amar = Enumerable.Range(0, 3).Select(_ => new Amar()).ToList();
        Fill(stories, stories.transform);
        return stories;
    }
}
