// The start: plays the host's part that Unity and the phone play for the real game. It builds the
// scene, activates it, then reads commands from standard input, one a line, and runs frames.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Host.Launch();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string answer = Host.Do(line);
			if (answer.Length > 0) Console.WriteLine(answer);
		}
	}
}

/// <summary>The player's touches and the host's frames, as commands.</summary>
public static class Host
{
	/// <summary>A fresh launch of the game: the scene built, activated and one frame run. savedGame
	/// sets the prefs a saved game would hold before the scene wakes.</summary>
	public static void Launch(Action savedGame = null)
	{
		Engine.Reset();
		savedGame?.Invoke();
		Scene.Build();
		Scene.Activate();
		Engine.Step();
	}

	/// <summary>Runs one command: tap, press, release, drag, wait or show. Returns what it has to say.</summary>
	public static string Do(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return "";
		string name = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "tap": return Touch(name, true, true);
			case "press": return Touch(name, true, false);
			case "release": return Touch(name, false, true);
			case "drag": return Drag(name, float.Parse(words[2], CultureInfo.InvariantCulture));
			case "wait": Engine.Run(float.Parse(name, CultureInfo.InvariantCulture)); return "";
			case "show": return Show(name);
			default: return "unknown command: " + line;
		}
	}

	/// <summary>A touch reaches only an active object, an interactable Button, an Image whose raycastTarget is on.</summary>
	static string Touch(string name, bool down, bool up)
	{
		GameObject go = GameObject.Find(name);
		Image image = go?.GetComponent<Image>();
		if (go == null || image != null && !image.raycastTarget) return name + ": not touchable";
		Button button = go.GetComponent<Button>();
		ETCButton stick = go.GetComponent<ETCButton>();
		if (button != null)
		{
			if (!button.interactable) return name + ": not interactable";
			if (up) button.onClick.Invoke();
		}
		else if (stick != null)
		{
			if (down) stick.onDown.Invoke();
			if (up) stick.onUp.Invoke();
		}
		else return name + ": not a button";
		Engine.Step();
		return "";
	}

	/// <summary>A horizontal drag of dx pixels over a ScrollRect, in ten moves a frame apart.</summary>
	static string Drag(string name, float dx)
	{
		GameObject go = GameObject.Find(name);
		ScrollRect scroll = go?.GetComponent<ScrollRect>();
		if (scroll == null) return name + ": no scroll view";
		Transform content = scroll.content;
		var grid = content.GetComponent<GridLayoutGroup>();
		float width = Math.Max(1, (grid != null ? grid.cellSize.x : content.GetComponent<RectTransform>().sizeDelta.x) * (content.childCount - 1));
		var data = new PointerEventData();
		foreach (var h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
		for (int i = 0; i < 10; i++)
		{
			data.delta = new Vector2(dx / 10, 0);
			scroll.horizontalNormalizedPosition -= dx / 10 / width;
			foreach (var h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
			Engine.Step();
		}
		foreach (var h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
		return "";
	}

	/// <summary>The object's active state and its text, fill, sprite and colour.</summary>
	public static string Show(string name)
	{
		GameObject go = Scene.Find(name);
		if (go == null) return name + ": no such object";
		string s = name + " active=" + go.activeInHierarchy;
		if (go.GetComponent<Text>() is Text t) s += " text=\"" + t.text + "\"";
		if (go.GetComponent<Image>() is Image i) s += " fill=" + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) + " sprite=" + (i.sprite != null ? i.sprite.name : "none") + " color=" + i.color;
		if (go.GetComponent<SpriteRenderer>() is SpriteRenderer r) s += " color=" + r.color;
		if (go.GetComponent<Button>() is Button b) s += " interactable=" + b.interactable;
		if (go.GetComponent<ScrollRect>() is ScrollRect sr) s += " scroll=" + sr.horizontalNormalizedPosition.ToString("0.##", CultureInfo.InvariantCulture);
		Vector3 p = go.transform.position;
		return s + string.Format(CultureInfo.InvariantCulture, " position=({0:0.##}, {1:0.##})", p.x, p.y);
	}
}
