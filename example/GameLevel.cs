using System.Collections.Generic;
using UnityEngine;

// The scene "Game" and the prefabs under Resources/ as the Unity editor would hold them; blank placeholders for art.
public static partial class Scenes
{
    /// <summary>
    /// One row of part names per car index, read by MyCar(car); rows 0 to 3 match the four MyCar(i)
    /// calls in the scene builder, and each name becomes an empty child of that car.
    /// </summary>
    static readonly string[][] CAR_PARTS =
    {
        new[] { "zhizhen___1", "zhizhen___2", "fangxiangpan" },
        new[] { "zhizhen__1", "zhizhen__2", "fangxiangpan__1" },
        new[] { "zhizhen____1", "fangxiangpan" },
        new[] { "zhizhen__1", "zhizhen__2", "fangxiangpan__1" },
    };

    /// <summary>
    /// Creates a parentless object named after the last segment of path, e.g. "Item/Coin" gives
    /// "Coin"; a path with no '/' keeps its whole text, since LastIndexOf returns -1 and the
    /// substring starts at 0.
    /// </summary>
    static GameObject Prefab(string path, Vector3 size)
    {
        GameObject go = Node(null, path.Substring(path.LastIndexOf('/') + 1));
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    static void MyCar(int car)
    {
        string path = "Car/MyCar" + car;
        // Car 2 gives "Car/MyCar2", which names the object "MyCar2" and is also the key it is
        // registered under.
        GameObject go = Prefab(path, new Vector3(2, 1.5f, 4));
        // Set after Prefab because Node only places objects on x and y, with z = 0.
        go.transform.position = new Vector3(0, 0, 22);
        foreach (string part in CAR_PARTS[car]) Node(go.transform, part);
        Node(go.transform, "gas1");
        Node(go.transform, "gas2");
        var wheels = new Transform[4];
        // Children wheel0 to wheel3 are made in order, so CarWheel.wheels[i] is the child "wheel"
        // + i.
        for (int i = 0; i < 4; i++) wheels[i] = Node(go.transform, "wheel" + i).transform;
        go.AddComponent<CarWheel>().wheels = wheels;
        go.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("iPhone/SolidTexture")), new Material(Shader.Find("iPhone/AlphaBlend")) };
        Engine.RegisterPrefab(path, go);
    }

    static partial void GameScene()
    {
        Engine.RegisterScene("Game", () =>
        {
            // CAR_PARTS has four rows, so i stays within 0 to 3, giving Car/MyCar0 to Car/MyCar3.
            for (int i = 0; i < 4; i++) MyCar(i);
            Engine.RegisterPrefab("Car/NpcCar", Prefab("Car/NpcCar", new Vector3(2, 1.5f, 4)));
            Engine.RegisterPrefab("Road/Road", Prefab("Road/Road", new Vector3(16, 0.1f, 100)));
            foreach (string item in new[] { "Coin", "Magnet", "God", "Life" }) Engine.RegisterPrefab("Item/" + item, Prefab("Item/" + item, new Vector3(1.5f, 1.5f, 1.5f)));

            GameObject police = Node(null, "PoliceCar");
            AudioSource siren = police.AddComponent<AudioSource>();
            siren.clip = new AudioClip("siren");
            siren.loop = true;

            // With no parent the offset (0, 6) is a world position, 6 units up.
            GameObject cam = Node(null, "Main Camera", 0, 6);
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            // The police car object is created first so Game can be handed its transform here.
            cam.AddComponent<Game>().policeCar = police.transform;

            Node(null, "GameScene").AddComponent<GameScene>();
            // Clip order gives the sound ids: click 0, collision 1, and so on up to bgm 6,
            // matching Global.AU_MAIN and Global.AU_GAME.
            Audio("click", "collision", "turn", "coins", "run", "start", "bgm");

            // The HUD hangs under UIRoot/Camera/Anchor, built by Layer.
            Transform hud = Node(Layer("UIRoot"), "GameUI").transform;
            Transform blood = Node(hud, "BloodEffect").transform;
            Node(blood, "left").AddComponent<UISprite>();
            Node(blood, "right").AddComponent<UISprite>();
            GameObject brake = Button(hud, "BtnBrake");
            brake.AddComponent<UIButton>();
            Node(brake.transform, "Background").AddComponent<UISlicedSprite>();
            Node(hud, "Life").transform.localScale = new Vector3(200, 20, 1);
            // Each HUD label starts with the text "0".
            foreach (string label in new[] { "DistanceTxt", "ScoreTxt", "TimeTxt", "SpeedTxt" }) Label(hud, label, "0");
            Node(hud, "ScoreTimes").AddComponent<UISpriteAnimation>();
            Node(hud, "IconMagnet").AddComponent<UISprite>();
            Node(hud, "IconSuper").AddComponent<UISprite>();
            hud.gameObject.AddComponent<GameUI>();

            Transform popup = Node(Layer("Popup"), "Panel").transform;
            // Made before the dialogs so the same object can be handed to OverDlg.background
            // below.
            GameObject background = Node(popup, "background");

            CountDownShow countDown = Node(popup, "CountDownShow").AddComponent<CountDownShow>();
            countDown.hint = Node(countDown.transform, "hint").transform;
            countDown.nums = new List<GameObject>();
            // nums keeps the order 3, 2, 1, so index 0 is the "3" sprite.
            foreach (string n in new[] { "3", "2", "1" })
            {
                GameObject num = Node(countDown.transform, n);
                num.AddComponent<UISprite>();
                countDown.nums.Add(num);
            }

            PauseDlg pause = Node(popup, "PauseDlg").AddComponent<PauseDlg>();
            // Must run before the btns list, because FindChild("SoundBtn") looks up the child it
            // creates; the list order is Continue, Menu, Restart, SoundBtn.
            SoundBtn(pause.transform);
            pause.btns = new List<Transform> { Button(pause.transform, "Continue").transform, Button(pause.transform, "Menu").transform, Button(pause.transform, "Restart").transform, pause.transform.FindChild("SoundBtn") };

            OverDlg over = Node(popup, "OverDlg").AddComponent<OverDlg>();
            over.background = background;
            SoundBtn(over.transform);
            Transform panel = Button(over.transform, "Panel").transform;
            // Button gave the panel a BoxCollider, so GetComponent finds one here to size to 800 x
            // 480.
            panel.GetComponent<BoxCollider>().size = new Vector3(800, 480, 1);
            Transform high = Node(panel, "HighScore").transform;
            foreach (string label in new[] { "Distance", "Score", "Time", "Gold" }) Label(high, label);
            Transform submit = Node(panel, "SubmitScore").transform;
            Label(submit, "Score");
            Button(submit, "EnterName").AddComponent<UIInput>();
            Button(submit, "Yes");
            Button(submit, "No");
            Button(panel, "Box");
            // The four buttons are created inside the list initializer from left to right, all
            // under HighScore, so btns order is Menu, Restart, Submit, Solo.
            over.btns = new List<Transform> { Button(high, "Menu").transform, Button(high, "Restart").transform, Button(high, "Submit").transform, Button(high, "Solo").transform };
        });
    }
}
