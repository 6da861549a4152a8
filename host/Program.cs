// Host: plays the part of the Unity player and the game's scene. It builds the objects the scene
// holds, runs frames of 1/60 s and turns a player's commands (one a line on standard input) into
// the engine stand-in's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using TMPro;

public static class Program
{
	public static int Main(string[] args)
	{
		PlayerPrefs.FilePath = "player.prefs";
		bool lands = false;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--lands") lands = true;
			else if (args[i] == "--prefs") PlayerPrefs.FilePath = args[++i];
			else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[++i]));
		}
		BuildScene(lands);

		string line;
		while (!Application.QuitRequested && (line = Console.ReadLine()) != null) {
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			switch (w[0]) {
				case "tap": Move(F(w[1]), F(w[2])); Press(0, true); Frames(2); Press(0, false); Frames(2); break;
				case "drag":
					Move(F(w[1]), F(w[2])); Press(0, true); Frames(2);
					for (int s = 1; s <= 10; s++) { Move(Mathf.Lerp(F(w[1]), F(w[3]), s / 10f), Mathf.Lerp(F(w[2]), F(w[4]), s / 10f)); Frames(1); }
					Frames(2); Press(0, false); Frames(2); break;
				case "down": Move(F(w[1]), F(w[2])); Press(0, true); Frames(2); break;
				case "move": Move(F(w[1]), F(w[2])); Frames(2); break;
				case "up": Press(0, false); Frames(2); break;
				case "rtap": Press(1, true); Frames(2); Press(1, false); Frames(2); break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Frames(2); break;
				case "type": Input.TypeText(line.Trim().Substring(5)); Frames(2); break;
				case "wait": Frames(int.Parse(w[1])); break;
				case "screen": PrintScreen(); break;
				case "quit": return 0;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
		}
		return 0;
	}

	/// <summary>
	/// The scene's objects, wired as the inspector does: the GameMaster with its sounds and ads, and
	/// the loading screen with a pair of gears for each loading stage.
	/// </summary>
	static void BuildScene(bool lands)
	{
		GameObject loading = new GameObject("AppLoader");
		AppLoader loader = loading.AddComponent<AppLoader>();
		loader.loadingObject = loading;
		loader.gearsRoot = new GameObject[6];
		loader.gears = new GameObject[12];
		for (int i = 0; i < loader.gearsRoot.Length; i++) {
			loader.gearsRoot[i] = new GameObject("Gear" + i);
			loader.gearsRoot[i].transform.SetParent(loading.transform);
			for (int k = 0; k < 2; k++) {
				loader.gears[2 * i + k] = new GameObject("Gear" + i + "_" + k);
				loader.gears[2 * i + k].transform.SetParent(loader.gearsRoot[i].transform);
				loader.gears[2 * i + k].SetActive(k == 0);
			}
		}
		loader.backSprite2 = new GameObject("Back").AddComponent<SpriteRenderer>();
		loader.backSprite2.transform.SetParent(loading.transform);

		GameObject go = new GameObject("GameMaster");
		GameMaster master = go.AddComponent<GameMaster>();
		master.game = lands ? GameMaster.GameType.LANDS : GameMaster.GameType.SHAPES;
		master.appLoader = loader;
		master.sounds = go.AddComponent<Sounds>();
		master.sounds.audioSource = go.AddComponent<AudioSource>();
		master.sounds.musicSource = go.AddComponent<AudioSource>();
		master.adController = go.AddComponent<AdController>();
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Move(float x, float y) { Input.SetMousePosition(x, y); }

	static void Press(int button, bool held) { Input.SetMouseButton(button, held); }

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Application.QuitRequested; i++) PlayerLoop.RunFrame();
	}

	/// <summary>
	/// Prints what a player sees: the menu, the visible texts and what can be touched or dropped
	/// onto, at screen pixels (origin at the bottom left, as Unity's).
	/// </summary>
	static void PrintScreen()
	{
		MenuRoot root = MenuRoot.Instance;
		string menu = root == null ? "LOADING" : "NONE";
		if (root != null) foreach (KeyValuePair<Menu, MenuBase> kv in root.menuDictionary) if (kv.Value == root.CurrentMenu) menu = kv.Key.ToString();
		Console.WriteLine("menu " + menu);

		bool colors = PuzzleInlay.Instance != null && PuzzleInlay.Instance.ShapePattern != null && PuzzleInlay.Instance.ShapePattern.UseColors;
		foreach (TextMeshPro t in UnityEngine.Object.FindObjectsOfType<TextMeshPro>())
			if (t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text)) Print("text \"" + t.text.Replace("\n", " ") + "\"", t.gameObject);
		foreach (Button3D b in Button3D.Buttons)
			if (b.gameObject.activeInHierarchy && !b.Block && b.ButtonCollider != null) Print("button " + b.Action + (b.Param != 0 ? " " + b.Param : ""), b.gameObject);
		foreach (InlayMesh m in InlayMesh.Meshes) {
			if (!m.IsMeshActive()) continue;
			InlayShape shape = m as InlayShape;
			InlayPiece piece = m as InlayPiece;
			if (shape != null) {
				for (int i = 0; i < shape.RendererTable.GetLength(0); i++)
					for (int j = 0; j < shape.RendererTable.GetLength(1); j++)
						if (shape.RendererTable[i, j] != null) Print("cell " + i + " " + j + (shape.TilePlacementTable[i, j] == null ? " empty" : " taken") + (colors ? " colour " + shape.Pattern.ColorTable[i, j] : ""), m.RootObject, shape.RendererTable[i, j].transform.position);
			}
			else if (piece != null) Print("piece " + piece.Pattern.rawName + " turn " + piece.RotationId + (colors ? " colour " + piece.ColorId : "") + (piece.PlacementShape != null ? " placed" : ""), m.RootObject);
			else Print(m.GetType().Name, m.RootObject);
		}
	}

	static void Print(string what, GameObject g) { Print(what, g, g.transform.position); }

	/// <summary>
	/// Through the camera that sees the object: the game camera for the game layer, else the menu camera.
	/// </summary>
	static void Print(string what, GameObject g, Vector3 world)
	{
		Camera camera = g.layer == PuzzleInlay.GAME_LAYER ? GameMaster.Instance.GameCamera : GameMaster.Instance.MenuCamera;
		Vector3 p = camera.WorldToScreenPoint(world);
		if (p.z <= 0 || p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height) return;
		Console.WriteLine(what + " at " + p.x.ToString("0.#", CultureInfo.InvariantCulture) + " " + p.y.ToString("0.#", CultureInfo.InvariantCulture));
	}
}
