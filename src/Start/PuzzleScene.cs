using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static bool puzzlesRegistered;

	/// <summary>
	/// 06_minigame_puzzle: the gate (Gates) behind everything; PuzzleMinigame with its children
	/// GatesBack_small (the charm's outline, shown with the puzzle), Stars (off until the puzzle
	/// is done) and AnimWhite, the menu button at the top right, the two dialogs speaking from the
	/// middle of the screen and their null clicker (a screen-wide collider in front of the puzzle,
	/// switched off while no dialog runs); the pause fader in front of all but the windows.
	/// PuzzleMinigame loads the puzzle Prefabs/Puzzles/Gates0N after the start dialog.
	/// </summary>
	public static void Puzzle()
	{
		RegisterPuzzles();
		MainCamera();
		GuiRoot();

		Transform gates = Sprite("Gates", null, new Vector3(0f, 0f, 2f)).transform;

		Transform t = Node("PuzzleMinigame", null, Vector3.zero).transform;
		Sprite("GatesBack_small", t, new Vector3(0f, 0.2f, 0.5f));
		Sprite("Stars", t, new Vector3(0f, 0.2f, -0.5f)).gameObject.active = false;
		Sprite("AnimWhite", t, new Vector3(0f, 0.2f, -0.6f)).gameObject.AddComponent<Animation>();
		ButtonShared menu = Button<ButtonShared>("ButtonMenu", t, new Vector3(4.3f, 3.3f, -3.5f), new Vector3(1.4f, 0.6f, 0.1f));
		GameObject nullClicker = Node("NullClicker", t, new Vector3(0f, 0f, -3f));
		nullClicker.AddComponent<BoxCollider>().size = new Vector3(10.24f, 7.68f, 0.1f);
		ButtonShared clicker = nullClicker.AddComponent<ButtonShared>();
		DialogController dialogStart = PuzzleDialog("DialogStart", t, clicker);
		DialogController dialogEnd = PuzzleDialog("DialogEnd", t, clicker);
		FadeController fader = Sprite("Fader", null, new Vector3(0f, 0f, -4f)).gameObject.AddComponent<FadeController>();

		PuzzleMinigame minigame = t.gameObject.AddComponent<PuzzleMinigame>();
		Material highlight = new Material();
		highlight.name = "PuzzleHighlight";
		minigame.puzzleHighlightMaterial = highlight;
		minigame.soundStartPuzzles = Resources.Load("Audio/Sounds/PuzzleStart", typeof(AudioClip)) as AudioClip;
		minigame.soundEndPuzzles = Resources.Load("Audio/Sounds/PuzzleEnd", typeof(AudioClip)) as AudioClip;
		minigame.soundBadMove = Resources.Load("Audio/Sounds/PuzzleBadMove", typeof(AudioClip)) as AudioClip;
		minigame.soundCorrectMove0 = Resources.Load("Audio/Sounds/PuzzleCorrectMove0", typeof(AudioClip)) as AudioClip;
		minigame.soundCorrectMove1 = Resources.Load("Audio/Sounds/PuzzleCorrectMove1", typeof(AudioClip)) as AudioClip;
		minigame.soundClick = Resources.Load("Audio/Sounds/PuzzleClick", typeof(AudioClip)) as AudioClip;
		minigame.music = Resources.Load("Audio/Music/Puzzle", typeof(AudioClip)) as AudioClip;
		minigame.menuButton = menu;
		minigame.gates = gates;
		minigame.dialogStart = dialogStart;
		minigame.dialogEnd = dialogEnd;
		minigame.fader = fader;
	}

	static DialogController PuzzleDialog(string name, Transform parent, ButtonShared nullClicker)
	{
		DialogController dialog = Node(name, parent, new Vector3(0f, 0f, -2f)).AddComponent<DialogController>();
		dialog.DialogList = new List<DialogController.DialogTextSegment>();
		dialog.templateDefaultDialogBox = DialogBox();
		dialog.defaultNullClicker = nullClicker;
		return dialog;
	}

	/// <summary>The four puzzles, registered once under the paths PuzzleMinigame loads.</summary>
	static void RegisterPuzzles()
	{
		if (puzzlesRegistered)
			return;
		puzzlesRegistered = true;
		PuzzlePrefab("Gates01", 2, 2);
		PuzzlePrefab("Gates02", 3, 2);
		PuzzlePrefab("Gates03", 2, 3);
		PuzzlePrefab("Gates04", 3, 3);
	}

	/// <summary>
	/// A puzzle: the charm cut into columns x rows square pieces of 1 unit. ElementsDest holds
	/// Target_N (layer 8) at the piece's place in the charm, centred at (0, 0.2); ElementsSrc holds
	/// Piece_N, scattered in two columns at x -4 and 4, with its mesh and collider on the child
	/// Shape (layer 9; PuzzleController finds the piece two levels above the collider it hits).
	/// Piece_N and Target_N pair by N, part [2] of the names PuzzleController gives them
	/// (PuzzleElement_Piece_N, PuzzleTarget_Target_N). Each piece's mesh maps its own part of the
	/// charm's texture. The root's collider (layer 8) is the board the drags are cast on.
	/// </summary>
	static void PuzzlePrefab(string name, int columns, int rows)
	{
		Resources.Prefab("Prefabs/Puzzles/" + name, delegate
		{
			GameObject root = Node(name, null, Vector3.zero);
			root.layer = 8;
			root.AddComponent<BoxCollider>().size = new Vector3(10.24f, 7.68f, 0.01f);
			Material material = new Material();
			material.name = name;
			material.mainTexture = Resources.Load("Textures/Puzzles/" + name, typeof(Texture2D)) as Texture2D;
			Transform src = Node("ElementsSrc", root.transform, Vector3.zero).transform;
			Transform dest = Node("ElementsDest", root.transform, Vector3.zero).transform;
			int count = columns * rows;
			for (int i = 0; i < count; i++)
			{
				int column = i % columns;
				int row = i / columns;
				Vector3 place = new Vector3(column - (columns - 1) * 0.5f, 0.2f + (rows - 1) * 0.5f - row, 0f);
				GameObject target = Sprite("Target_" + (i + 1), dest, place).gameObject;
				target.layer = 8;

				int slot = (5 * i + 3) % count;
				Vector3 scattered = new Vector3(slot % 2 == 0 ? -4f : 4f, 2.4f - (slot / 2) * 1.2f, 0f);
				Transform piece = Node("Piece_" + (i + 1), src, scattered).transform;
				MeshRenderer shape = Sprite("Shape", piece, Vector3.zero);
				shape.gameObject.layer = 9;
				shape.sharedMaterial = material;
				shape.gameObject.AddComponent<MeshFilter>().mesh = PieceMesh((float)column / columns, (float)(rows - 1 - row) / rows, 1f / columns, 1f / rows);
				shape.gameObject.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.05f);
			}
			PuzzleController controller = root.AddComponent<PuzzleController>();
			controller.ElementsSrc = src;
			controller.ElementsDest = dest;
			return root;
		});
	}

	/// <summary>A 1x1 quad mapping the part of the texture from (u, v), w wide and h high.</summary>
	static Mesh PieceMesh(float u, float v, float w, float h)
	{
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(0.5f, 0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f) };
		mesh.uv = new Vector2[] { new Vector2(u, v), new Vector2(u + w, v), new Vector2(u + w, v + h), new Vector2(u, v + h) };
		mesh.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
		return mesh;
	}
}
