/*
 * Provides the small builders shared by both scene parts, and the "Main" scene's menu and dialogs.
 * Node makes a named object at a local x, y offset under an optional parent; Button adds a
 * BoxCollider so the object can be clicked; Label, SoundBtn, Confirm and Audio add the component a
 * script expects plus the children it looks up by name. Layer gives each UI root its Camera/Anchor
 * chain, and the Main builder fills the Anchors of UIRoot and Popup.
 */
using System.Collections.Generic;
using UnityEngine;

// The scene "Main" as the Unity editor would hold it: objects, names, components and inspector fields; blank placeholders for art.
public static partial class Scenes
{
    static GameObject Node(Transform parent, string name, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the offset, so x and y are relative to the parent; without one
        // they are a world position.
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Button(Transform parent, string name, float x = 0, float y = 0)
    {
        GameObject go = Node(parent, name, x, y);
        go.AddComponent<BoxCollider>();
        return go;
    }

    static UILabel Label(Transform parent, string name, string text = "")
    {
        UILabel label = Node(parent, name).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static void SoundBtn(Transform parent)
    {
        GameObject go = Node(parent, "SoundBtn");
        // btns holds SoundOn then SoundOff, each with a collider.
        go.AddComponent<SoundButton>().btns = new List<GameObject> { Button(go.transform, "SoundOn"), Button(go.transform, "SoundOff") };
    }

    static void Audio(params string[] clips)
    {
        // Every call adds a new root "IceAudio"; a clip's place in the list is its sound id.
        IceAudio audio = Node(null, "IceAudio").AddComponent<IceAudio>();
        audio.clips = new List<AudioClip>();
        foreach (string clip in clips) audio.clips.Add(new AudioClip(clip));
    }

    // "/<layer>/Camera/Anchor" under a new root
    static Transform Layer(string root)
    {
        // Builds the root, then Camera under it, then Anchor under Camera, and returns Anchor's
        // transform, e.g. Layer("Popup") gives Popup/Camera/Anchor.
        return Node(Node(Node(null, root).transform, "Camera").transform, "Anchor").transform;
    }

    static void Confirm<T>(Transform panel, string name, params string[] buttons) where T : Component
    {
        GameObject dlg = Node(panel, name);
        dlg.AddComponent<T>();
        foreach (string b in buttons) Button(dlg.transform, b);
    }

    static partial void MainScene()
    {
        Engine.RegisterScene("Main", () =>
        {
            Transform ui = Node(Layer("UIRoot").transform, "MainUI").transform;
            // The leading slash matches a root object, here the UIRoot that Layer just created.
            GameObject.Find("/UIRoot").AddComponent<BackKey>();

            Transform menu = Node(ui, "MainMenu").transform;
            menu.gameObject.AddComponent<MainMenu>();
            foreach (string b in new[] { "play", "help", "more", "rate", "rank" }) Button(menu, b);
            SoundBtn(menu);

            Transform help = Node(ui, "HelpDlg").transform;
            help.gameObject.AddComponent<HelpDlg>();
            Label(help, "gold");
            Button(help, "backBtn");
            SoundBtn(help);

            Transform rank = Node(ui, "RankDlg").transform;
            rank.gameObject.AddComponent<RankDlg>();
            Button(rank, "backBtn");
            Transform rows = Node(Node(rank, "DragPanel").transform, "ItemLayer").transform;
            rows.gameObject.AddComponent<IceItemContainer>();
            // One row per rank slot, Item0 up to Item(MAX_RANK - 1), each with idx, namefield and
            // score labels.
            for (int i = 0; i < LocalDB.MAX_RANK; i++)
            {
                Transform row = Node(rows, "Item" + i).transform;
                Label(row, "idx");
                Label(row, "namefield");
                Label(row, "score");
            }

            Transform select = Node(ui, "SelectCarDlg").transform;
            SelectCarDlg dlg = select.gameObject.AddComponent<SelectCarDlg>();
            Label(select, "price");
            Label(select, "gold");
            Node(select, "lockMask");
            // car_position sits 40 units below its dialog's origin.
            Node(select, "car_position", 0, -40);
            foreach (string b in new[] { "buyBtn", "Box", "backBtn", "playBtn", "LeftBtn", "RightBtn" }) Button(select, b);
            SoundBtn(select);
            dlg.lifes = new List<GameObject>();
            for (int i = 0; i < 4; i++) dlg.lifes.Add(Node(select, "lifes" + i));

            // ShowCars goes directly under UIRoot, not under its Anchor.
            Transform cars = Node(GameObject.Find("/UIRoot").transform, "ShowCars").transform;
            cars.gameObject.AddComponent<AutoAjustSize>();
            for (int i = 0; i < 4; i++) Node(cars, "ShowCar" + i);

            Transform popup = Node(Layer("Popup"), "Panel").transform;
            Transform loading = Node(popup, "Loading").transform;
            loading.gameObject.AddComponent<Loading>();
            Label(loading, "Num");
            // Loading and its Num label are deactivated after being built, so they start hidden.
            loading.gameObject.SetActiveRecursively(false);
            Confirm<QuitDlg>(popup, "QuitDlg", "confirmBtn", "cancelBtn", "exitBtn", "moreBtn");
            Confirm<NotEnoughGoldDlg>(popup, "NotEnoughGoldDlg", "confirmBtn", "cancelBtn");
            Confirm<RateDlg>(popup, "RateDlg", "confirmBtn", "cancelBtn");

            // Only click is loaded here, at id 0, as Global.AU_MAIN.click expects.
            Audio("click");
        });
    }
}
