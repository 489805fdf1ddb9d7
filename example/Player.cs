// The Unity player's part: runs frames and turns one command line into input, clicks or a report of what is shown.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class Player
{
    readonly TextWriter output;

    public Player(TextWriter output)
    {
        this.output = output;
        // Engine.Out and this player's reports go to the same writer.
        Engine.Out = output;
    }

    public void Start(string scene)
    {
        Engine.Start(scene);
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    // Runs one command; false when the program should end.
    public bool Command(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with # run nothing and only report whether the engine has
        // quit.
        if (line.Length == 0 || line.StartsWith("#"))
            return !Engine.Quit;
        // Splits into at most two parts, the command word and the rest; "hold left 2" gives "hold"
        // and "left 2".
        var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        string arg = parts.Length > 1 ? parts[1] : "";
        float number;
        // Parsed with the invariant culture so "0.5" reads the same everywhere; when a case's
        // guard fails, e.g. "wait abc", control reaches default.
        bool isNumber = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        switch (parts[0])
        {
            case "wait" when isNumber:
                // At least one frame: "wait 0" still runs 1, "wait 0.5" runs 30.
                Frames(Math.Max(1, Seconds(number)));
                break;
            case "click" when arg != "":
                Click(arg);
                break;
            // Press, one frame, release, one frame, so scripts see the button down for a whole
            // frame.
            case "tap" when arg == "":
                Engine.MouseDown();
                Frames(1);
                Engine.MouseUp();
                Frames(1);
                break;
            case "press" when arg == "":
                Engine.MouseDown();
                Frames(1);
                break;
            case "release" when arg == "":
                Engine.MouseUp();
                Frames(1);
                break;
            case "key" when arg != "":
                Engine.KeyDown(arg);
                Frames(1);
                Engine.KeyUp(arg);
                Frames(1);
                break;
            case "hold":
                // Malformed hold arguments are reported as an unknown command.
                if (!Hold(arg))
                    goto default;
                break;
            case "tilt" when isNumber:
                // Only the x axis is set; y and z become 0.
                Input.acceleration = new Vector3(number, 0, 0);
                Frames(1);
                break;
            case "type" when arg != "":
                Type(arg);
                break;
            case "focus" when arg == "on" || arg == "off":
                Engine.Focus(arg == "on");
                Frames(1);
                break;
            case "show" when arg == "":
                Show();
                break;
            case "quit" when arg == "":
                // Ends at once, without checking Engine.Quit.
                return false;
            default:
                output.WriteLine("unknown command: " + line);
                break;
        }
        // A command that makes the engine quit also ends the caller's read loop.
        return !Engine.Quit;
    }

    static int Seconds(float seconds)
    {
        // At 60 frames a second, rounded: 0.5 gives 30 and 0.01 gives 1; a negative time gives a
        // negative count, for which Frames runs nothing.
        return (int)Math.Round(seconds * 60);
    }

    bool Hold(string arg)
    {
        var p = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        if (p.Length != 2 || !float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            return false;
        // The key is down for one frame plus the held time, then released, e.g. "hold left 2" runs
        // 1 + 120 + 1 = 122 frames.
        Engine.KeyDown(p[0]);
        Frames(1);
        Frames(Seconds(seconds));
        Engine.KeyUp(p[0]);
        Frames(1);
        return true;
    }

    void Click(string name)
    {
        // Takes the first match in SceneObjects order that is active and has an enabled collider,
        // so a hidden or collider-less object of the same name is skipped.
        var go = Engine.SceneObjects().FirstOrDefault(g => g.active && g.name == name && g.collider != null && g.collider.enabled);
        if (go == null)
        {
            output.WriteLine("nothing to click: " + name);
            return;
        }
        // Set before the messages so handlers reading UICamera.lastHit see this object and its
        // position.
        UICamera.lastHit = new RaycastHit { collider = go.collider, point = go.transform.position };
        // SendMessageUpwards reaches the object and then its parents, so a dialog script above the
        // button can handle the click.
        go.SendMessageUpwards("OnClick");
        go.SendMessageUpwards("OnBtnClick");
        Frames(1);
    }

    void Type(string text)
    {
        // Uses the first active object carrying a UIInput.
        var input = Engine.SceneObjects().Where(g => g.active).Select(g => g.GetComponent<UIInput>()).FirstOrDefault(i => i != null);
        if (input == null)
        {
            output.WriteLine("nothing to type into");
            return;
        }
        // OnStartEnter goes out before the text is set.
        input.SendMessageUpwards("OnStartEnter");
        input.text = text;
        Frames(1);
    }

    void Show()
    {
        var active = Engine.SceneObjects().Where(g => g.active).ToList();
        // Dialogs are the active objects with a BaseUI component; each active label then prints as
        // name: text.
        output.WriteLine("dialogs: " + string.Join(", ", active.Where(g => g.GetComponent<BaseUI>() != null).Select(g => g.name)));
        foreach (var label in active.Select(g => g.GetComponent<UILabel>()).Where(l => l != null))
            output.WriteLine(label.name + ": " + label.text);
        var game = Game.Instance;
        if (game != null)
        {
            // Lives print as 0 when there is no GameUI instance; the game line appears only while
            // Game.Instance exists.
            int lives = GameUI.instance != null ? GameUI.instance.life : 0;
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "game: state {0}, speed {1}, lives {2}, gold {3}",
                game.state, Mathf.RoundToInt(Game.moveSpeed.z), lives, LocalDB.gold));
        }
    }
}
