// Scene builders for the stunt-car level (CarStunt: CarEngine on the car tagged Player, its
// wheels, effects, stunt UI, side sensors and hazard icons, the road with its graphic details, and
// the pickups and hazards tagged as the code finds them, laid out along the road in
// data/CarStunt.json) and for the animator-lane car (CarAnim, opened with `load CarAnim`: the car
// its lane animator moves, with the CarAnimation state behaviours).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void CarStunt()
    {
        // Each name in the layout places an object of the road, so keys such as Coin1 and Coin2
        // each become a coin.
        var at = Data<LayoutData>("CarStunt").layout;
        var camera = Make<Camera>("Camera", null, "MainCamera");
        camera.transform.position = new Vector3(0, 1, -10);

        var manager = Make<GameManager>("GameController");
        manager.sceneCamera = camera;
        manager.isStuntCarMode = true;
        // With the Stunt level kind, RandomQuest.Initialize rolls only kinds A to D.
        manager.gameLevelKind = GameLevelKind.Stunt;
        manager.items = Items().ToArray();
        QuestPanels(manager);

        // The car is both the manager's carEngine and the object tagged Player.
        var car = manager.carEngine = Make<CarEngine>("Player", null, "Player");
        car.gameManager = manager;
        car.gameObject.AddComponent<Rigidbody>().mass = 1000;
        car.gameObject.AddComponent<BoxCollider>();
        var wheels = new[] { "WheelFL", "WheelFR", "WheelBL", "WheelBR" };
        // The wheel colliders and meshes are non-public, so reflection sets them; GetField returns
        // null for a wrong name, and SetValue then throws. Both arrays are built from the same
        // name list, so index i pairs a collider with its mesh in the order FL, FR, BL, BR.
        typeof(CarEngine).GetField("m_WheelColliders", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(car, wheels.Select(w => Make<WheelCollider>(w, car.transform)).ToArray());
        typeof(CarEngine).GetField("m_WheelMeshes", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(car, wheels.Select(w => Child(w + "Mesh", car.transform)).ToArray());
        car.effects = new ParticleSystem[8];
        car.camHolder_car = camera.transform;
        car.CanvasRect = Make<RectTransform>("Canvas");
        car.CanvasRect.sizeDelta = new Vector2(1920, 1080);
        // Each public TrafficIcons field gets an Animator on a canvas child named after it, with
        // the suffix Mirror for the mirror set, so a field X yields X and XMirror.
        foreach (var (icons, side) in new[] { (car.trafficIcons, ""), (car.trafficIconsMirror, "Mirror") })
            foreach (var f in typeof(TrafficIcons).GetFields())
                f.SetValue(icons, Make<RectTransform>(f.Name + side, car.CanvasRect).gameObject.AddComponent<Animator>());
        car.carsounds.crash_sound = new AudioSource[2];
        car.sidecollider = new SideColliders
        {
            right = Make<SideCollider>("SideRight", car.transform),
            left = Make<SideCollider>("SideLeft", car.transform),
            downRight = Make<SideCollider>("SideDownRight", car.transform),
            downLeft = Make<SideCollider>("SideDownLeft", car.transform),
        };
        Fill(car, car.transform);

        var road = Child("Road", null);
        road.tag = "Ground";
        // The road's collider is a trigger, so it is sensed rather than driven on as a solid.
        road.AddComponent<BoxCollider>().isTrigger = true;
        Child("Details", road.transform).tag = "Details";
        GameObject Place(string name, string tag)
        {
            var go = Laid(at, name, tag);
            // Only obstacles and the wall, tagged Head, get solid colliders; every other placed
            // object is a trigger.
            go.AddComponent<BoxCollider>().isTrigger = tag != "Obstacle" && tag != "Head";
            return go;
        }
        foreach (var coin in at.Keys.Where(k => k.StartsWith("Coin"))) Place(coin, "Coin");
        foreach (var tag in new[] { "Nitro", "Grip", "Obstacle", "Bomb", "End" }) Place(tag, tag);
        // The wall is laid out under the name Wall but tagged Head.
        Place("Wall", "Head");
        var setPiece = Place("SetPiece", "SetPiece");
        // The set piece gets two kinematic debris bodies and an inactive dust effect.
        for (int i = 0; i < 2; i++) Make<Rigidbody>("Debris" + i, setPiece.transform).isKinematic = true;
        Make<ParticleSystem>("Dust", setPiece.transform).gameObject.SetActive(false);

        Sounds();
        Fill(manager, manager.transform);
    }

    static void CarAnimScene()
    {
        // The lane car reads the fight level's data only for its Lane animator behaviours.
        var data = Data<LevelData>("Game");
        var car = Make<CarAnim>("CarAnim");
        car.gameObject.AddComponent<Rigidbody>().mass = 1000;
        typeof(CarAnim).GetField("m_WheelColliders", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(car, new[] { "WheelFL", "WheelFR", "WheelBL", "WheelBR" }.Select(w => Make<WheelCollider>(w, car.transform)).ToArray());
        car.animator = Make<Animator>("Lane", car.transform);
        car.sampleCar = Child("sampleCar", car.transform);
        // The sample car is turned 90 degrees about the vertical axis.
        car.sampleCar.transform.localEulerAngles = new Vector3(0, 90, 0);
        Controller(car.animator, data.animators["Lane"]);
        Fill(car, car.transform);
    }
}
