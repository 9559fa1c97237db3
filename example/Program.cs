// The start: plays the host's part. It loads the scene (Scene.cs) for the screen given as
// WIDTHxHEIGHT (640x1136 when absent), then runs one typed command a line until input ends or
// the game quits.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // No argument gives 640 by 1136; an argument with no x leaves one part, so size[1] throws.
        var size = (args.Length > 0 ? args[0] : "640x1136").Split('x');
        Scene.Load(int.Parse(size[0]), int.Parse(size[1]));
        // The quit flag is checked before each read, so a quit from a script ends the run without
        // waiting for more input.
        string line;
        while (!Host.quitRequested && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>frames N, click NAME, tap NAME, key NAME, menu NAME ITEM, show.</summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // FindAny also matches inactive objects and returns the first object created with that
        // name.
        var target = words.Length > 1 ? Host.FindAny(words[1]) : null;
        switch (words[0])
        {
            // A count of zero or less runs no frame, and the loop stops early once a script asks
            // to quit.
            case "frames" when words.Length == 2 && int.TryParse(words[1], out int count):
                for (int i = 0; i < count && !Host.quitRequested; i++) Host.Frame();
                return;
            case "click" when target?.GetComponent<tk2dUIItem>() != null:
                target.GetComponent<tk2dUIItem>().Click();
                return;
            case "tap" when target != null:
                Host.Tap(target);
                return;
            // Host.Frame clears pressed keys at its end, so a key is seen only during the next
            // frame that runs.
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                Host.PressKey(key);
                return;
            // Menu runs inside the guard; if no script on the object has that item it returns
            // false and the line is reported as unreadable.
            case "menu" when target != null && words.Length == 3 && Menu(target, words[2]):
                return;
            case "show" when words.Length == 1:
                foreach (var root in Host.Roots) Show(root, "");
                return;
        }
        Console.WriteLine("can't read: " + line);
    }

    /// <summary>Runs the ContextMenu item of a script on the object, as the editor's menu does.</summary>
    static bool Menu(GameObject target, string item)
    {
        // The first method, by script order, whose ContextMenu text equals the item wins;
        // GetMethods returns no private method declared on a base class.
        var method = target.GetComponents<MonoBehaviour>()
            .SelectMany(s => s.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Select(m => (s, m)))
            .FirstOrDefault(p => p.m.GetCustomAttribute<ContextMenu>()?.menuItem == item);
        // With no match the method is null and nothing runs; no arguments are passed, so only
        // parameterless methods work.
        method.m?.Invoke(method.s, null);
        return method.m != null;
    }

    static void Show(GameObject shown, string indent)
    {
        // An inactive object hides its whole subtree, children included.
        if (!shown.activeSelf) return;
        var parts = new List<string> { indent + shown.name + " " + shown.transform.position };
        foreach (var part in shown.GetComponents<Component>())
        {
            if (part is tk2dBaseSprite sprite) parts.Add((sprite.spriteName == null ? "" : "sprite " + sprite.spriteName + " ") + "alpha " + Vector3.Round(sprite.color.a));
            if (part is tk2dSpriteAnimator animator) parts.Add("anim " + animator.clipName + (animator.Playing ? "" : " stopped"));
            if (part is tk2dTextMesh text) parts.Add("text " + text.text);
            if (part is AudioSource audio) parts.Add("clip " + audio.clip?.name + " volume " + audio.volume + (audio.isPlaying ? " playing" : ""));
            if (part is tk2dCamera camera) parts.Add("scale " + camera.resolutionOverride[0].autoScaleMode);
        }
        Console.WriteLine(string.Join(", ", parts));
        foreach (Transform child in shown.transform) Show(child.gameObject, indent + "  ");
    }
}
