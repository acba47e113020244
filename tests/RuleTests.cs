/*
 * Checks the finer rules of play: which drag paths merge, and how the running sum and its border
 * colour follow the colour bands. It also checks when the game ends and asks for a review, how the
 * help scene sums 0/1 tiles, and how loading treats missing or broken saves. Further checks cover
 * language files, share failures and where the menu snaps. Lay writes cells directly and Hold
 * builds a path without letting go, so the sum can be read before Release ends it.
 */
using System;
using System.IO;
using Example;
using IxlaVel.Gaming.Engine;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RuleTests
	{
		// Rows 0..3 laid left to right; one band-2 pair at 0/0-0/1 and one band-4 pair at 3/2-3/3, no other merge.
		static readonly int[] TwoPairs = { 11, 12, 18, 12, 22, 27, 22, 27, 12, 18, 12, 18, 22, 27, 22, 23 };

		static void Play(int seed)
		{
			App.Start("Start", seed);
			GS.PlayerProgress.IsShowHelp = false;
			Host.Load("GamePlay");
			Host.Wait(1.6f);
		}

		static void Lay(string board, int cols, params int[] values)
		{
			for (int k = 0; k < values.Length; k++)
			{
				// Values are laid row-major: with 4 columns, value 6 goes to row 1, column 2; with
				// 3 columns, to row 2, column 0.
				App.Cell(board + "/" + k / cols + "/" + k % cols).SetText(values[k]);
			}
		}

		static int[] Values(string board, int count, int cols)
		{
			int[] values = new int[count];
			for (int k = 0; k < count; k++)
			{
				values[k] = App.Cell(board + "/" + k / cols + "/" + k % cols).GetData();
			}
			return values;
		}

		static void Release()
		{
			// Lifts the pointer where it is and runs one frame, ending a held path on its last
			// tile.
			Player.SetPointer(Input.mousePosition, false);
			Player.Frame(Host.FrameTime);
		}

		static string Sum()
		{
			return GameLogic.m_GameLogic._sumScore.text;
		}

		[Fact]
		public void DiagonalJumpingBandChangingOrOneTilePathsLeaveTheBoard()
		{
			Play(11);
			// This is TwoPairs with 13 at 1/1, a band-2 tile diagonal to the 11 on 0/0; holding
			// across the diagonal keeps the sum at 11.
			int[] board = { 11, 12, 18, 12, 22, 13, 22, 27, 12, 18, 12, 18, 22, 27, 22, 23 };
			Lay("Board", 4, board);
			App.Hold("Board/0/0", "Board/1/1");
			Assert.Equal("11", Sum());
			string log = App.Log(() =>
			{
				Release();
				// 0/1 to 0/3 skips a tile, 12 to 18 and 22 to 12 change band, and the tap is one
				// tile. None of them may play the merge sound, change a cell or end the game.
				Host.Drag("Board/0/1", "Board/0/3");
				Host.Drag("Board/0/1", "Board/0/2");
				Host.Drag("Board/1/0", "Board/2/0");
				Host.Tap("Board/0/0");
			});
			Assert.DoesNotContain("[Audio] Merge", log);
			Assert.Equal(board, Values("Board", 16, 4));
			Assert.False(GameLogic.isGameover);
		}

		[Fact]
		public void BackingUpOntoThePreviousOrFirstTileShortensThePath()
		{
			Play(12);
			// Row 2 is 2, 3, 4, 5, so 2+3+4 = 9 and backing to 2/1 gives 5. Going on to 2/3 gives
			// 14, where 2/1 is not the previous tile and is ignored. Back to the first tile gives
			// 2, and out to 2/3 and back to 2/2 gives 9.
			Lay("Board", 4, 11, 18, 12, 18, 22, 27, 22, 27, 2, 3, 4, 5, 22, 27, 22, 23);
			App.Hold("Board/2/0", "Board/2/1", "Board/2/2");
			Assert.Equal("9", Sum());
			App.Hold("Board/2/1");
			Assert.Equal("5", Sum());
			App.Hold("Board/2/2", "Board/2/3", "Board/2/1");
			Assert.Equal("14", Sum());
			App.Hold("Board/2/0");
			Assert.Equal("2", Sum());
			App.Hold("Board/2/1", "Board/2/2", "Board/2/3", "Board/2/2");
			Assert.Equal("9", Sum());
			// The release merges into 2/2, now 9, while the dropped 2/3 keeps 5.
			Release();
			Assert.Equal(9, App.Cell("Board/2/2").GetData());
			Assert.Equal(5, App.Cell("Board/2/3").GetData());
		}

		[Fact]
		public void TileValuesFallInColourBands()
		{
			Play(13);
			// Read the two arrays in pairs. Up to 30 the bands step every five: 5 gives 0, 6 gives
			// 1, 11 gives 2, and so on up to 30 giving 5. 31 and 34 give 6, then 35 and 40 give 4,
			// 41 gives 5, 46 gives 6 and 50 gives 4.
			int[] values = { 0, 6, 5, 11, 10, 16, 15, 21, 20, 26, 25, 31, 30, 35, 34, 40, 46, 41, 50 };
			int[] bands = { 0, 1, 0, 2, 1, 3, 2, 4, 3, 5, 4, 6, 5, 4, 6, 4, 6, 5, 4 };
			CellObj cell = App.Cell("Board/0/0");
			for (int i = 0; i < values.Length; i++)
			{
				cell.SetText(values[i]);
				Assert.True(bands[i] == cell.ColorId, values[i] + " gives band " + cell.ColorId);
				Assert.Equal(GameLogic.m_GameLogic._fontColList[bands[i]]._Normal, cell.Tile.renderer.material.color);
			}
		}

		[Fact]
		public void SumBorderTakesTheRunningSumsColourBand()
		{
			Play(14);
			int[] board = { 11, 11, 11, 11, 5, 6, 10, 15, 16, 20, 21, 25, 26, 30, 31, 35 };
			// In row 0 the bands stand for the running sums 11, 22, 33 and 44, which give 2, 4, 6
			// and 5. Each 11 tile on its own stays band 2.
			int[] bands = { 2, 4, 6, 5, 0, 1, 1, 2, 3, 3, 4, 4, 5, 5, 6, 4 };
			Lay("Board", 4, board);
			Material border = GameLogic.m_GameLogic.SumBorder.renderer.material;
			for (int k = 4; k < 16; k++)
			{
				App.Hold("Board/" + k / 4 + "/" + k % 4);
				Assert.True(GameLogic.m_GameLogic._fontColList[bands[k]]._Normal.Equals(border.color), "sum " + board[k]);
				Release();
			}
			for (int k = 0; k < 4; k++)
			{
				App.Hold("Board/0/" + k);
				Assert.Equal((11 * (k + 1)).ToString(), Sum());
				Assert.True(GameLogic.m_GameLogic._fontColList[bands[k]]._Normal.Equals(border.color), "sum " + Sum());
			}
			Release();
		}

		[Fact]
		public void GameEndsOnlyWhenAReleaseLeavesNoMergeAndAsksForReviewOnTheSixth()
		{
			Play(15);
			// Starting from 4, game 0 ends at 5 with no ask. Game 1, set to 5, is the sixth, so it
			// asks and drops the count to 0. Game 2 is already reviewed, so it neither asks nor
			// moves the 5.
			GS.PlayerProgress.ReviewCount = 4;
			for (int game = 0; game < 3; game++)
			{
				GS.PlayerProgress.IsAleradyRevied = game == 2;
				Lay("Board", 4, TwoPairs);
				// 11 + 12 = 23 at 0/1 still leaves the band-4 pair, so play goes on. 22 + 23 = 45
				// leaves no merge and ends the game with the no-moves text.
				Host.Drag("Board/0/0", "Board/0/1");
				Assert.Equal(23, App.Cell("Board/0/1").GetData());
				Assert.False(GameLogic.isGameover);
				Assert.NotEqual("No more moves left!!", GameLogic.m_GameLogic.HintText.text);
				Host.Drag("Board/3/2", "Board/3/3");
				Assert.Equal(45, App.Cell("Board/3/3").GetData());
				Assert.True(GameLogic.isGameover);
				Assert.Equal("No more moves left!!", GameLogic.m_GameLogic.HintText.text);
				GS.IsInReview = false;
				string log = App.Log(() => Host.Wait(11f));
				Assert.Contains("[Swarm] submit", log);
				Assert.Equal(game == 1, log.Contains("ask for review"));
				Assert.Equal(game == 1, GS.IsInReview);
				Assert.Equal(game == 1 ? 0 : 5, GS.PlayerProgress.ReviewCount);
				GS.PlayerProgress.ReviewCount = 5;
				Host.Load("GamePlay");
				Host.Wait(1.6f);
			}
		}

		[Fact]
		public void HelpZeroOnePathsSumByPosition()
		{
			App.Start("Help", 17);
			Host.Wait(2f);
			// A fourth 1-tile under the row (the scene hides row 1 at this step).
			GameObject.Find("HelpHud/1/2").transform.localScale = Vector3.one;
			App.Cell("HelpHud/1/2").SetText(1);
			// The row counts by position as 4, 2, 1, and the tile below it is not added. The sum
			// is 7, the release leaves 0, 0, 7, and 1/2 keeps its 1.
			App.Hold("HelpHud/0/0", "HelpHud/0/1", "HelpHud/0/2", "HelpHud/1/2");
			Assert.Equal("7", Helpmanager.m_Helpmanager._sumScore.text);
			Assert.Equal("4+2+1", Helpmanager.m_Helpmanager.SumHelpContainer.text);
			Release();
			Assert.Equal(new int[] { 0, 0, 7 }, Values("HelpHud", 3, 3));
			Assert.Equal(1, App.Cell("HelpHud/1/2").GetData());
			// A 0 in the first place adds nothing: 0+2+1 gives 3.
			Lay("HelpHud", 3, 0, 1, 1);
			App.Hold("HelpHud/0/0", "HelpHud/0/1", "HelpHud/0/2");
			Assert.Equal("3", Helpmanager.m_Helpmanager._sumScore.text);
			Assert.Equal("0+2+1", Helpmanager.m_Helpmanager.SumHelpContainer.text);
			Release();
			Assert.Equal(new int[] { 0, 0, 3 }, Values("HelpHud", 3, 3));
		}

		[Fact]
		public void HelpZeroOneTilesAndNumbersNeverMix()
		{
			App.Start("Help", 18);
			Host.Wait(2f);
			// The 1s and the 5 never join, so each hold keeps its first tile's sum: 4 for the
			// leading 1, 5 for the 5. Both releases leave the row as laid.
			Lay("HelpHud", 3, 1, 5, 1);
			App.Hold("HelpHud/0/0", "HelpHud/0/1");
			Assert.Equal("4", Helpmanager.m_Helpmanager._sumScore.text);
			Release();
			App.Hold("HelpHud/0/1", "HelpHud/0/2");
			Assert.Equal("5", Helpmanager.m_Helpmanager._sumScore.text);
			Release();
			Assert.Equal(new int[] { 1, 5, 1 }, Values("HelpHud", 3, 3));
		}

		[Fact]
		public void LoadWithoutSaveGivesDefaultsAndCorruptSaveKeepsProgress()
		{
			App.Start("Start", 19);
			File.Delete(Path.Combine(App.SaveDir, "GUEST.dat"));
			GS.PlayerProgress.HighScore = 99;
			GS.PlayerProgress.IsShowHelp = false;
			// With no save, loading returns false and writes the defaults over the 99 and the
			// false just set.
			Assert.False(GS.LoadPlayerPreferences());
			Assert.Equal(0, GS.PlayerProgress.HighScore);
			Assert.True(GS.PlayerProgress.IsShowHelp);
			Assert.Empty(GS.PlayerProgress.cellArray);
			File.WriteAllText(Path.Combine(App.SaveDir, "GUEST.dat"), "<PlayerPreferance><HighScore>7</Hi");
			PlayerPreferance before = GS.PlayerProgress;
			before.HighScore = 42;
			// A cut-off XML file also returns false but keeps the same PlayerPreferance object and
			// its 42.
			Assert.False(GS.LoadPlayerPreferences());
			Assert.Same(before, GS.PlayerProgress);
			Assert.Equal(42, GS.PlayerProgress.HighScore);
		}

		static string Languages()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			string[] files = {
				"English", "<Data><Code>Hello</Code><Text>Hi there</Text></Data>"
					+ "<Data><Code>Tint</Code><Text>T</Text><Forecolor><r>128</r><g>1.5</g><b>-0.25</b></Forecolor></Data>"
					+ "<Data><Code>Alpha</Code><Text>A</Text><Forecolor><a>0.5</a></Forecolor></Data>",
				"French", "<Data><Code>Hello</Code><Text>Salut</Text></Data>"
			};
			for (int i = 0; i < files.Length; i += 2)
			{
				Directory.CreateDirectory(Path.Combine(dir, "Language", files[i]));
				File.WriteAllText(Path.Combine(dir, "Language", files[i], "Content.xml"), "<Language>" + files[i + 1] + "</Language>");
			}
			return dir;
		}

		[Fact]
		public void RegionalTextReadsItsLanguagesFileAndForecolor()
		{
			string old = Player.ResourcesFolder;
			Player.ResourcesFolder = Languages();
			// ResourcesFolder is static, so finally restores it and deletes the temp folder even
			// when an assertion fails.
			try
			{
				Assert.Equal("Salut", MultilingualManager.GetRegionalText("Hello", "French").Message);
				Assert.Equal("Hi there", MultilingualManager.GetRegionalText("Hello", "German").Message);
				// Tint's r 128, g 1.5 and b -0.25 must read as 0.5, 1 and 0.25 in the comma
				// culture. A Forecolor with only a gives white at alpha 0.5.
				App.InCommaCulture(() => Assert.Equal(new Color(0.5f, 1f, 0.25f, 1f), MultilingualManager.GetRegionalText("Tint").FontMaterial.color));
				Assert.Equal(new Color(1f, 1f, 1f, 0.5f), MultilingualManager.GetRegionalText("Alpha").FontMaterial.color);
			}
			finally
			{
				Directory.Delete(Player.ResourcesFolder, true);
				Player.ResourcesFolder = old;
			}
		}

		[Fact]
		public void EveryShareFailureRestoresTheLayerAndHidesTheIndicator()
		{
			Play(21);
			Host.Key("A");
			Host.Wait(8f);
			// Each entry is callback and argument pairs run after a tap. They cover failure at
			// login, at publish permission and in the dialog, plus dialog results of cancel,
			// didComplete false and no didComplete.
			string[][] steps = {
				new string[] { "FacebookManager.loginFailed", "denied" },
				new string[] { "FacebookManager.sessionOpened", null, "FacebookManager.reauthorizationFailed", "denied" },
				new string[] { "FacebookManager.reauthorizationSucceeded", null, "FacebookManager.shareDialogFailed", "closed" },
				new string[] { "FacebookManager.shareDialogSucceeded", "completionGesture=cancel,didComplete=true" },
				new string[] { "FacebookManager.shareDialogSucceeded", "completionGesture=post,didComplete=false" },
				new string[] { "FacebookManager.shareDialogSucceeded", "completionGesture=post" }
			};
			GameObject indicator = GameObject.Find("00_ScriptObject_S0").transform.FindChild("ProgressIndicator").gameObject;
			foreach (string[] step in steps)
			{
				string log = App.Log(() =>
				{
					Host.Tap("GameOver/Share");
					Host.Wait(0.6f);
					Assert.Equal("Wait", GameEngine.CurrentLayer);
					Assert.True(indicator.activeSelf);
					for (int i = 0; i < step.Length; i += 2)
					{
						Host.Native(step[i], step[i + 1]);
					}
				});
				Assert.Equal("Base", GameEngine.CurrentLayer);
				Assert.False(indicator.activeSelf);
				Assert.DoesNotContain("Successfully posted", log);
				Assert.True(step[0] == "FacebookManager.loginFailed" || log.Contains("Failed to post"));
			}
		}

		[Fact]
		public void MenuReleaseSnapsToTheNearerStep()
		{
			App.Start("Menu", 22);
			Transform menu = GameObject.Find("Menu").transform;
			Camera cam = GameObject.FindWithTag("GUICamera").camera;
			Vector3 start = cam.WorldToScreenPoint(menu.position) + new Vector3(100f, -50f, 0f);
			// For pixels per degree, take a radius of half the menu's screen height; one degree is
			// then radius × π/180 pixels of arc.
			float pixelsPerDegree = GameEngine.GetBoundingRect(menu, cam).height / 2f * Mathf.Deg2Rad;
			// 180 + 8.5 is past the half step and goes on to 195; 195 + 6.5 is short of it and comes back.
			float[] turns = { 8.5f, 6.5f };
			for (int i = 0; i < 2; i++)
			{
				float before = menu.localEulerAngles.z;
				Player.SetPointer(start, true);
				Player.Frame(Host.FrameTime);
				Player.SetPointer(start + new Vector3(turns[i] * pixelsPerDegree, 0f, 0f), true);
				Player.Frame(Host.FrameTime);
				// While held, the angle follows the drag exactly: 188.5, then 201.5.
				Assert.Equal(before + turns[i], menu.localEulerAngles.z, 2);
				Release();
				Host.Wait(0.6f);
				Assert.Equal(195f, menu.localEulerAngles.z, 2);
			}
		}
	}
}
