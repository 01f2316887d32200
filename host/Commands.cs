using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Lean.Gui;
using UnityEngine;
using UnityEngine.UI;

// The host's typed commands: each runs frames with the input it names, or prints what the screen shows.
public static class Commands
{
    public static void Start(bool android)
    {
        Engine.Reset();
        Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        Scenes.Register();
        Engine.LoadScene("Menu");
    }

    public static void Run(string line, TextWriter output)
    {
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return;
        try
        {
            Execute(a, output);
        }
        catch (FormatException)
        {
            output.WriteLine("bad number in: " + line.Trim());
        }
        catch (IndexOutOfRangeException)
        {
            output.WriteLine("missing value in: " + line.Trim());
        }
    }

    static float Number(string[] a, int i) => a.Length > i ? float.Parse(a[i], CultureInfo.InvariantCulture) : 0;

    static void Hold(float seconds, Action press, Action release)
    {
        press();
        Engine.Run(seconds);
        release();
        Engine.Run(0);
    }

    static GameObject Active(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    static void Execute(string[] a, TextWriter output)
    {
        switch (a[0])
        {
            case "wait":
                Engine.Run(Number(a, 1));
                break;
            case "key":
                List<KeyCode> keys = new List<KeyCode>();
                foreach (string name in a[1].Split('+'))
                {
                    if (!Enum.TryParse(name, out KeyCode key) || key == KeyCode.None)
                    {
                        output.WriteLine("unknown key: " + name);
                        return;
                    }
                    keys.Add(key);
                }
                Hold(Number(a, 2), () => keys.ForEach(Input.Hold), () => keys.ForEach(Input.Release));
                break;
            case "mouse":
                Hold(Number(a, 1), () => Input.SetMouseButton(true), () => Input.SetMouseButton(false));
                break;
            case "look":
                Input.mouseX = Number(a, 1);
                Input.mouseY = Number(a, 2);
                Engine.Run(0);
                Input.mouseX = Input.mouseY = 0;
                break;
            case "touch":
                Touch touch = new Touch { position = new Vector2(Number(a, 1), Number(a, 2)), deltaPosition = new Vector2(Number(a, 3), Number(a, 4)) };
                Hold(Number(a, 5), () => Input.touches.Add(touch), () => Input.touches.Clear());
                break;
            case "stick":
                LeanJoystick stick = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<LeanJoystick>()).FirstOrDefault(j => j != null);
                if (stick == null)
                {
                    output.WriteLine("no joystick");
                    return;
                }
                Hold(Number(a, 3), () => stick.Drag(new Vector2(Number(a, 1), Number(a, 2)) * stick.radius), stick.Release);
                break;
            case "click":
            case "press":
                Button button = Active(a[1])?.GetComponent<Button>();
                if (button == null)
                {
                    output.WriteLine("no button " + a[1]);
                    return;
                }
                Hold(a[0] == "press" ? Number(a, 2) : 0, button.Press, button.Release);
                break;
            case "set":
                GameObject target = Active(a[1]);
                if (target?.GetComponent<Slider>() is Slider slider)
                    slider.value = Number(a, 2);
                else if (target?.GetComponent<Dropdown>() is Dropdown dropdown)
                    dropdown.value = (int)Number(a, 2);
                else
                {
                    output.WriteLine("no slider or dropdown " + a[1]);
                    return;
                }
                Engine.Run(0);
                break;
            case "screen":
                output.WriteLine(Engine.sceneName);
                foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
                    foreach (string shown in Shown(o)) output.WriteLine(o.name + ": " + shown);
                break;
            case "where":
                bool found = false;
                foreach (GameObject o in Engine.Objects.Where(o => o.name == a[1]))
                {
                    found = true;
                    string material = o.GetComponent<MeshRenderer>() is MeshRenderer r ? " material " + r.material?.name : "";
                    output.WriteLine(o.name + (o.activeInHierarchy ? " active" : " inactive") + " position " + o.transform.position
                        + " rotation " + o.transform.eulerAngles + material);
                }
                if (!found) output.WriteLine("no " + a[1]);
                break;
            default:
                output.WriteLine("unknown command: " + a[0]);
                break;
        }
    }

    static string F(float f) => f.ToString("0.00", CultureInfo.InvariantCulture);

    static IEnumerable<string> Shown(GameObject o)
    {
        if (o.GetComponent<Text>() is Text text && text.enabled) yield return "text \"" + text.text + "\"";
        if (o.GetComponent<Image>() is Image image && image.enabled)
            yield return "image fill " + F(image.fillAmount) + " alpha " + F(image.color.a) + " sprite " + (image.sprite ? image.sprite.name : "none");
        if (o.GetComponent<Slider>() is Slider slider) yield return "slider " + F(slider.value);
        if (o.GetComponent<Dropdown>() is Dropdown dropdown) yield return "dropdown " + dropdown.value;
        if (o.GetComponent<AudioSource>() is AudioSource audio)
            yield return "audio " + (audio.isPlaying ? "playing" : "paused") + " volume " + F(audio.volume);
        if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) yield return "sprite alpha " + F(sprite.color.a);
    }
}
