/*
 * Builds each scene in code when Player calls Build with the scene name, which Host.Setup
 * registers. Each builder creates the named objects the game scripts look up, adds their
 * components and fills the fields the scripts read. Objects are hidden either by SetActive(false)
 * or by a zero scale, and Host.Screen treats both as hidden. GamePlay, Help and Menu each make
 * their own GUICamera, which Button and Host need to turn objects into screen points. Names
 * matter: Host.Load checks the Start root by name, and the Help scene finds its board by name.
 */
using System;
using System.Collections.Generic;
using IxlaVel.Gaming.Engine;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Builds each scene in code: the objects, components and inspector values the scripts expect.
	/// </summary>
	public static class Scenes
	{
		public static void Build(string scene)
		{
			switch (scene)
			{
				case "Start":
					BuildStart();
					break;
				case "WaitScene":
					// WaitScene is a bare object carrying its script, with no fields wired.
					new GameObject("WaitScene").AddComponent<WaitScene>();
					break;
				case "GamePlay":
					BuildGamePlay();
					break;
				case "Help":
					BuildHelp();
					break;
				case "Menu":
					BuildMenu();
					break;
				default:
					// An unknown name throws, so a mistyped scene command fails with the name in
					// the message.
					throw new ArgumentException("no scene named " + scene);
			}
		}

		static void BuildStart()
		{
			// Host.Load uses this name to tell whether Start has been built.
			GameObject root = new GameObject("00_ScriptObject_S0");
			GameObject progress = Make("Progress", Make("ProgressIndicator", root, 0f, 0f, -6f), 0f, 0f, 0f);
			progress.AddComponent<Animation>();
			Text("Wait", progress, 0f, 0f, "Please wait...");
			GameObject sounds = Make("SoundControlers", root, 0f, 0f, 0f);
			GameObject sfx = Make("SFX", sounds, 0f, 0f, 0f);
			sfx.AddComponent<AudioSource>();
			// AudioPlaySFX picks from Clips by index, so each name's position is its index, Click
			// 0 through TilesIn 6. Reordering the names changes which sound an index plays.
			sfx.AddComponent<SFX>().Clips = Clips("Click", "GameOver", "Unused", "Select", "Merge", "BigMerge", "TilesIn");
			GameObject music = Make("Music", sounds, 0f, 0f, 0f);
			AudioSource source = music.AddComponent<AudioSource>();
			// The music source gets a single named clip and loops it.
			source.clip = Clips("Music")[0];
			source.loop = true;
			music.AddComponent<BGSound>();
			// GS receives the parent that holds both sound objects.
			root.AddComponent<GS>().SoundControlers = sounds.transform;
			root.AddComponent<InAppsSettings>();
		}

		static void BuildGamePlay()
		{
			MakeCamera();
			GameObject hud = new GameObject("HUD");
			// Sound and Restart are made at scale 0, so Host.Screen counts them as hidden. Pause
			// is made at scale 0.72.
			GameObject sound = MakeButton("Sound", hud, -4.2f, 6.8f, 0f, 0f, "Sound", "Base");
			GameObject restart = MakeButton("Restart", hud, -2.9f, 6.8f, 0f, 0f, "Restart", "Base");
			MakeButton("Pause", hud, 4.2f, 6.8f, 0f, 0.72f, "Pause", "Base");
			TextMesh best = Text("Best", hud, 2.5f, 6.8f, string.Empty);
			best.transform.localScale = Vector3.zero;
			TextMesh score = Text("Score", hud, 0f, 5.35f, string.Empty);
			TextMesh hint = Text("Hint", hud, 0f, 4.4f, string.Empty);

			// The 4x4 game board is centred at 1.5 tile widths each way, so columns 0 to 3 sit at
			// -1.5 to 1.5.
			CellObj[] cells = MakeBoard("Board", 4, 4, 1.5f, 1.5f);

			GameObject over = new GameObject("GameOver");
			GameObject title = Text("Title", over, 0f, 2.5f, "Game Over").gameObject;
			GameObject bestParent = Make("BestScore", over, 0f, 1.2f, 0f);
			// Positions matter: entries 2 to 5 are assigned below as HighScoreBtn, RestartBtn,
			// ShareBtn and NoadsBtn.
			GameObject[] zeroed = {
				title,
				bestParent,
				MakeButton("GameCenter", over, -4.2f, -5.2f, 0f, 0f, "GameCenter", "Base"),
				MakeButton("Restart", over, -1.6f, -5.2f, 0f, 0f, "Restart", "Base"),
				MakeButton("Share", over, 1f, -5.2f, 0f, 0f, "Share", "Base"),
				MakeButton("InApp", over, 3.6f, -5.2f, 0f, 0f, "InApp", "Base")
			};
			// Every part of the game-over pop-up starts at zero scale, so all of it counts as
			// hidden.
			foreach (GameObject go in zeroed)
			{
				go.transform.localScale = Vector3.zero;
			}

			GameObject pause = new GameObject("PauseMenu");
			Text("Paused", pause, 0f, -6.3f, "Paused");
			// Pause-menu buttons use layer Pause, so they react only while GameEngine.CurrentLayer
			// is Pause, while the HUD and game-over buttons react under Base. This keeps the three
			// Restart buttons apart.
			MakeButton("Resume", pause, -3f, -7.2f, -1f, 1f, "Resume", "Pause");
			MakeButton("Restart", pause, 0f, -7.2f, -1f, 1f, "Restart", "Pause");
			MakeButton("InApp", pause, 3f, -7.2f, -1f, 1f, "InApp", "Pause");

			GameObject particles = new GameObject("Particles");
			Animator handAnim = MakeHand();
			exSpriteBorder select;
			Transform sumBorder;
			TextMesh sum;
			GameObject lBorder = MakeBorders(out select, out sumBorder, out sum);

			GameObject trail = new GameObject("Trail");
			trail.AddComponent<Rigidbody>();
			trail.AddComponent<TrailRenderer>();
			trail.AddComponent<TrailHndler>();

			GameObject logicObject = new GameObject("GameLogic");
			logicObject.AddComponent<AudioSource>();
			GameLogic logic = logicObject.AddComponent<GameLogic>();
			logic.hudContainer = hud;
			// Each call to Colours builds a fresh list, so the game logic and help manager never
			// share one.
			logic._fontColList = Colours();
			logic._ScoreFont = score;
			logic._sumScore = sum;
			logic.mouseSelectBorder = select;
			logic.LshapeBorder = lBorder;
			logic.SumBorder = sumBorder;
			logic.GameOverPopUp = over;
			logic.BestScore = Text("BestText", bestParent, 0f, 0f, string.Empty);
			logic.GameOverScore = Text("Final", bestParent, 0f, -0.8f, string.Empty);
			logic.soundObj = sound;
			logic.RestartObj = restart;
			logic.ScoreObj = score.gameObject;
			logic.HighScoreBtn = zeroed[2];
			logic.RestartBtn = zeroed[3];
			logic.ShareBtn = zeroed[4];
			logic.NoadsBtn = zeroed[5];
			logic.BestScoreParent = bestParent;
			logic.GameOverTitle = title;
			// The particle system lives on its own Particles object, and only the component is
			// handed over.
			logic._particals = particles.AddComponent<ParticleSystem>();
			logic.HandAnim = handAnim;
			logic.HintText = hint;
			logic.CellsTails = cells;
			// These three named clips go to BlinkSounds and are separate from the SFX list.
			logic.BlinkSounds = Clips("Blink", "Drag", "Reset");
			logic._GamePlayBestScore = best;

			MenuAction menu = new GameObject("MenuAction").AddComponent<MenuAction>();
			menu.SoundSwich = sound;
			// The two textures are placeholders whose only content is their names, SoundOn first
			// and SoundOff second.
			menu.btns = new Texture2D[] { new Texture2D(), new Texture2D() };
			menu.btns[0].name = "SoundOn";
			menu.btns[1].name = "SoundOff";
			menu._pauseMenu = pause;
			new GameObject("UIManager").AddComponent<UIManager>();
		}

		static void BuildHelp()
		{
			MakeCamera();
			// A 2x3 help board with cx 1 and cy 0.5: columns sit at -1, 0 and 1 tile widths, and
			// rows at 0.5 and -0.5.
			CellObj[] cells = MakeBoard("HelpHud", 2, 3, 1f, 0.5f);
			foreach (CellObj cell in cells)
			{
				// All help tiles start at zero scale, so they count as hidden.
				cell.transform.localScale = Vector3.zero;
			}
			TextMesh header = Text("Header", null, 0f, 6.5f, string.Empty);
			TextMesh footer = Text("Footer", new GameObject("FooterPanel"), 0f, 1f, string.Empty);
			// The text sits at (0, 1) inside a panel moved to (0, 2.5), which puts the footer at y
			// 3.5.
			footer.transform.parent.localPosition = new Vector3(0f, 2.5f, 0f);
			GameObject next = MakeButton("Next", null, 0.2f, -6.8f, 0f, 1f, "Next", "Base");
			// MakeButton set scale 1, and this widens Next to twice as wide as it is tall.
			next.transform.localScale = new Vector3(2f, 1f, 1f);
			// Next posts OnHelp instead of the default OnButtonClicked.
			next.GetComponent<Button>().NotificationName = "OnHelp";
			next.AddComponent<Animator>();
			next.AddComponent<exSpriteBorder>();
			TextMesh btnText = Text("Label", next, 0f, 0f, "Next");
			TextMesh sumHelp = Text("Sum", new GameObject("SumHelp"), 0f, 0f, string.Empty);
			// The Sum text sits at the panel's origin, so moving the panel to y -3.5 moves the
			// text there.
			sumHelp.transform.parent.localPosition = new Vector3(0f, -3.5f, 0f);
			GameObject highlight = new GameObject("Highlight");
			GameObject note = Text("Note", highlight, 0f, -4.5f, "Swipe across the tiles").gameObject;
			GameObject hand = MakeHand().gameObject;
			exSpriteBorder select;
			Transform sumBorder;
			TextMesh sum;
			GameObject lBorder = MakeBorders(out select, out sumBorder, out sum);

			GameObject helpObject = new GameObject("Helpmanager");
			helpObject.AddComponent<AudioSource>();
			Helpmanager help = helpObject.AddComponent<Helpmanager>();
			// Found by name, which gives the help board made above.
			help.HelpHud = GameObject.Find("HelpHud");
			help._fontColList = Colours();
			help._sumScore = sum;
			help.mouseSelectBorder = select;
			help.LshapeBorder = lBorder;
			help.SumBorder = sumBorder;
			help.SumHelpContainer = sumHelp;
			help.HandImage = hand;
			help.HeaderTxt = header;
			help.BtnTxt = btnText;
			help.fotterTxt = footer;
			// HelpTxt and HeaderText both hold five entries that pair up by position.
			help.HelpTxt = new string[] { "Help text 1", "Help text 2", "Help text 3", "Help text 4", "Help text 5" };
			help.HeaderText = new string[] { "Help 1", "Help 2", "Help 3", "Help 4", "Help 5" };
			help.HighLetTxt = new GameObject[] { note };
			help.BlinkSounds = Clips("Blink1", "Blink2");
		}

		// Slots sit every |TouchDegreeOffset| degrees around the centre, slot i at Top + (i - TouchPosition) * 15
		// degrees, so turning by DegreeSteps[i] = (TouchPosition - i) * 15 brings slot i to the top. The menu starts at
		// 180 degrees so that both ways stay inside SuperRidesMenu's 0..360 clamp.
		static void BuildMenu()
		{
			// Five slots, with slot 2, the middle one, as the active slot.
			const int slots = 5, active = 2;
			const float radius = 5f, start = 180f;
			Vector3 centre = new Vector3(0f, -3f, 0f);
			MakeCamera();
			Text("MenuText", Make("TitleLine", new GameObject("UIBackGround"), 0f, 0f, 0f), 0f, 6.5f, string.Empty);
			GameObject menuObject = Make("Menu", null, centre.x, centre.y, 0f);
			menuObject.transform.localEulerAngles = new Vector3(0f, 0f, start);
			menuObject.AddComponent<MeshRenderer>();
			// The wheel spans 2 * radius + 2 = 12 units, one unit past the slot circle on each
			// side.
			Make("Wheel", menuObject, 0f, 0f, 1f).AddComponent<MeshRenderer>().transform.localScale = new Vector3(2f * radius + 2f, 2f * radius + 2f, 1f);
			GameObject container = Make("TouchPositionContainer", menuObject, 0f, 0f, 0f);
			// Turning the container by 360 - 180 undoes the menu's 180 degrees, so slot positions
			// are laid out in the unturned frame.
			container.transform.localEulerAngles = new Vector3(0f, 0f, 360f - start);
			container.AddComponent<SetTouchPosition>();
			SuperRidesMenu menu = menuObject.AddComponent<SuperRidesMenu>();
			menu.TouchPositionContainer = container;
			menu.TouchPosition = active;
			for (int i = 0; i < slots; i++)
			{
				// With |TouchDegreeOffset| at 15, slot 0 sits at 60 degrees, slot 2 at 90, which
				// is (0, 5) straight above the centre, and slot 4 at 120.
				float angle = (90f + (i - active) * Mathf.Abs(menu.TouchDegreeOffset)) * Mathf.Deg2Rad;
				float x = radius * (float)Math.Cos(angle), y = radius * (float)Math.Sin(angle);
				Make("Slot" + i, container, x, y, 0f);
				// Children of the turned menu: turned back by 180 degrees, the item lands on slot i.
				GameObject item = Make("Item" + (i + 1), menuObject, -x, -y, 0f);
				item.AddComponent<MeshRenderer>();
				Text("Label", item, 0f, 0f, "Item " + (i + 1));
				ChildRotation rotation = item.AddComponent<ChildRotation>();
				// MenuName matches the name given to the menu object above.
				rotation.MenuName = "Menu";
				rotation.OptionName = "Item " + (i + 1);
				rotation.Action = "OnMenuItem";
				// Even indices, Items 1, 3 and 5, use PitPoint, and odd ones, Items 2 and 4, use
				// SelectionTap.
				rotation.ExecutaionType = i % 2 == 0 ? MenuExecutation.PitPoint : MenuExecutation.SelectionTap;
			}
		}

		static GameObject Make(string name, GameObject parent, float x, float y, float z)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				// The parent is set before the position, so the position is local to the parent. A
				// null parent leaves the object at the root.
				go.transform.parent = parent.transform;
			}
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		static TextMesh Text(string name, GameObject parent, float x, float y, string text)
		{
			// Texts always sit at local z 0.
			TextMesh mesh = Make(name, parent, x, y, 0f).AddComponent<TextMesh>();
			mesh.text = text;
			return mesh;
		}

		static GameObject MakeButton(string name, GameObject parent, float x, float y, float z, float scale, string data, string layer)
		{
			GameObject go = Make(name, parent, x, y, z);
			go.transform.localScale = new Vector3(scale, scale, 1f);
			// The MeshCollider serves Ray hit tests, and the MeshRenderer serves Rect tests
			// through GameEngine.GetBoundingRect.
			go.AddComponent<MeshCollider>();
			go.AddComponent<MeshRenderer>();
			Button button = go.AddComponent<Button>();
			button.Data = data;
			button.Layer = layer;
			return go;
		}

		static void MakeCamera()
		{
			GameObject go = Make("00_HUDCamera", null, 0f, 0f, -10f);
			// Button and Host find the camera by this tag.
			go.tag = "GUICamera";
			Camera camera = go.AddComponent<Camera>();
			camera.orthographic = true;
			// Size 8 shows 16 units from bottom to top, which fits the HUD at y 6.8 and the pause
			// buttons at y -7.2.
			camera.orthographicSize = 8f;
		}

		// Rows "0".. of tiles "0".., 2.04 apart, centred on (cx, cy) tile units; neighbours wired.
		static CellObj[] MakeBoard(string name, int rows, int cols, float cx, float cy)
		{
			GameObject board = new GameObject(name);
			CellObj[] cells = new CellObj[rows * cols];
			for (int i = 0; i < rows; i++)
			{
				GameObject row = Make(i.ToString(), board, 0f, 0f, 0f);
				for (int j = 0; j < cols; j++)
				{
					// (j - cx) and (cy - i) are in tile widths, so row 0 is the top row and column
					// 0 the leftmost.
					GameObject tile = Make(j.ToString(), row, (j - cx) * GS.TileWidth2, (cy - i) * GS.TileWidth2, 0f);
					tile.AddComponent<MeshCollider>();
					tile.AddComponent<MeshRenderer>();
					tile.AddComponent<Animation>();
					// With the camera at z -10, BorderParent at z -0.5 is in front of the tile and
					// the face at z 0.1 is behind it.
					Make("BorderParent", tile, 0f, 0f, -0.5f).AddComponent<MeshRenderer>();
					GameObject face = Make("Tile", tile, 0f, 0f, 0.1f);
					face.AddComponent<MeshRenderer>();
					CellObj cell = tile.AddComponent<CellObj>();
					cell.Tile = face.transform;
					// Host.Screen reads this Number text as the tile's value.
					cell._Glowfont = Text("Number", tile, 0f, 0f, string.Empty);
					// Stored row by row: index k = i * cols + j.
					cells[i * cols + j] = cell;
				}
			}
			for (int k = 0; k < cells.Length; k++)
			{
				// On a 4x4 board, k 5 is row 1, column 1, with left 4, right 6, top 1 and bottom
				// 9. Tiles on the edge get null on their open sides.
				int i = k / cols, j = k % cols;
				cells[k]._LeftCell = j > 0 ? cells[k - 1] : null;
				cells[k]._RightCell = j < cols - 1 ? cells[k + 1] : null;
				cells[k]._TopCell = i > 0 ? cells[k - cols] : null;
				cells[k]._BotCell = i < rows - 1 ? cells[k + cols] : null;
			}
			return cells;
		}

		// The tutorial's hand, hidden until a script shows it.
		static Animator MakeHand()
		{
			GameObject hand = new GameObject("Hand");
			hand.AddComponent<MeshRenderer>();
			Animator anim = hand.AddComponent<Animator>();
			hand.SetActive(false);
			return anim;
		}

		// The drag borders: the select border (hidden) holding the sum border and its text, and the L-shaped one.
		static GameObject MakeBorders(out exSpriteBorder select, out Transform sumBorder, out TextMesh sum)
		{
			GameObject selectObject = new GameObject("SelectBorder");
			select = selectObject.AddComponent<exSpriteBorder>();
			GameObject sumObject = Make("SumBorder", selectObject, 0f, 0f, 0f);
			sumObject.AddComponent<MeshRenderer>();
			sumBorder = sumObject.transform;
			sum = Text("Sum", sumObject, 0f, 0f, string.Empty);
			// Deactivating the select border also hides the sum border and its text below it.
			selectObject.SetActive(false);
			GameObject lBorder = new GameObject("LBorder");
			lBorder.AddComponent<MeshRenderer>();
			lBorder.SetActive(false);
			return lBorder;
		}

		static List<FontColor> Colours()
		{
			// Seven colours, and each FontColor uses the same colour for both of its states.
			Color32[] values = {
				new Color32(238, 228, 218, 255), new Color32(242, 177, 121, 255), new Color32(245, 149, 99, 255),
				new Color32(246, 124, 95, 255), new Color32(237, 207, 114, 255), new Color32(119, 190, 160, 255),
				new Color32(94, 142, 209, 255)
			};
			List<FontColor> list = new List<FontColor>();
			foreach (Color32 c in values)
			{
				FontColor colour = new FontColor();
				colour._Normal = c;
				colour._depressed = c;
				list.Add(colour);
			}
			return list;
		}

		static AudioClip[] Clips(params string[] names)
		{
			AudioClip[] clips = new AudioClip[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				// The clips hold no sound data, and only their names tell them apart.
				clips[i] = new AudioClip();
				clips[i].name = names[i];
			}
			return clips;
		}
	}
}
