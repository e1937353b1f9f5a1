// The host's side of play: runs the game's frames at 60 a second and plays typed commands on it,
// as the player's mouse, keys and screen.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    public const float frameTime = 1f / 60f;

    /// <summary>Starts the game afresh: the scenes are built and the start page shows.</summary>
    public static void start()
    {
        Host.reset();
        Scenes.build();
        frames(2);
    }

    /// <summary>Plays one command: down/move/up X Y, tap NAME, key KEY, page MESSAGE, wait SECONDS or show.</summary>
    public static void run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "down": Host.mouseDown(point(arg)); frames(1); break;
            case "move": Host.mouseMove(point(arg)); frames(1); break;
            case "up": Host.mouseUp(point(arg)); frames(1); break;
            case "tap": tap(arg); break;
            case "key": Host.keyDown(Enum.Parse<KeyCode>(arg)); frames(1); break;
            case "page": page(arg); break;
            case "wait": frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / frameTime)); break;
            case "show": show(); break;
            case "": break;
            default: Console.WriteLine("commands: down X Y, move X Y, up X Y, tap NAME, key Escape, page MESSAGE, wait SECONDS, show"); break;
        }
    }

    static void frames(int count)
    {
        for (int i = 0; i < count; i++) Host.runFrame(frameTime);
    }

    static Vector3 point(string arg)
    {
        string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f);
    }

    /// <summary>A press and a release on a UI object on screen.</summary>
    static void tap(string name)
    {
        GameObject go = GameObject.Find(name);
        if (!go || !onScreen(screenPosition(go)))
        {
            Console.WriteLine("no " + name + " on screen");
            return;
        }
        Host.press(go);
        frames(1);
        Host.release(go);
        frames(1);
    }

    /// <summary>A message from the page in the web view.</summary>
    static void page(string message)
    {
        GameObject view = GameObject.Find("WebView");
        UniWebView webView = view ? view.GetComponent<UniWebView>() : null;
        if (webView)
        {
            webView.receiveMessage(message);
            frames(1);
        }
        else
        {
            Console.WriteLine("no web page open");
        }
    }

    /// <summary>Each sprite, image and text on screen, with its screen position.</summary>
    public static void show()
    {
        foreach (GameObject go in Host.activeObjects)
        {
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            Image image = go.GetComponent<Image>();
            Text text = go.GetComponent<Text>();
            bool visible = (sprite && sprite.enabled && sprite.sprite) || (image && image.enabled && image.color.a > 0f) || (text && text.enabled);
            Vector3? at = screenPosition(go);
            if (visible && onScreen(at))
            {
                string indent = "  ";
                for (Transform t = go.transform.parent; t; t = t.parent) indent += "  ";
                Console.WriteLine(indent + go.name + (at.HasValue ? " at " + (Vector2)at.Value : "") + (text ? ": \"" + text.text + "\"" : ""));
            }
        }
    }

    /// <summary>A UI object sits in pixels from its parent's place, the canvas at the screen's centre; a sprite's place follows the camera.</summary>
    public static Vector3? screenPosition(GameObject go)
    {
        if (go.GetComponent<RectTransform>())
        {
            Vector3 at = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            for (Transform t = go.transform; t; t = t.parent)
            {
                RectTransform rect = t.GetComponent<RectTransform>();
                if (rect) at += rect.anchoredPosition;
            }
            return at;
        }
        if (go.GetComponent<SpriteRenderer>() && Camera.main) return Camera.main.WorldToScreenPoint(go.transform.position);
        return null;
    }

    static bool onScreen(Vector3? at) => !at.HasValue || (at.Value.x >= 0f && at.Value.x <= Screen.width && at.Value.y >= 0f && at.Value.y <= Screen.height);
}
