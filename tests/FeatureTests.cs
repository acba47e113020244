/*
 * End-to-end checks, one fact per game feature, driven through App, Host and Player. Each fact
 * starts a scene and feeds input as taps, drags, holds, keys or native callbacks. The assertions
 * read on-screen text, board cells, static flags on GS and GameLogic, the save file through Saved,
 * and log text captured by App.Log. Most facts start with Play so the board holds Grid. Because
 * GS.PlayerProgress is static, flags are set just before the step that reads them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using IxlaVel.Gaming.Engine;
using Prime31;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// One test per feature of the game, each driven through the example host.
	/// </summary>
	public class FeatureTests
	{
		// Row by row: 1,2 (band 0) blink first; 30,28 over 27 (band 5) make the colour hint.
		static readonly int[] Grid = { 1, 2, 3, 40, 12, 9, 30, 28, 8, 14, 33, 27, 6, 16, 50, 17 };

		// A saved game past the tutorial holding the grid, loaded as a later run and scaled in.
		static void Play(int[] grid)
		{
			App.Start("Start");
			// With IsShowHelp off, the reloaded run shows the saved board, not the tutorial board
			// that test 3 gets from a plain Start.
			GS.PlayerProgress.IsShowHelp = false;
			for (int k = 0; k < 16; k++)
			{
				// The grid is row-major: k / 4 is the row and k % 4 the column. So Grid[6] = 30
				// goes to cellArray[1][2] and shows as Board/1/2, the tile test 5 merges with 28
				// into 58.
				GS.PlayerProgress.cellArray[k / 4][k % 4] = grid[k];
			}
			GS.SavePlayerPreferences();
			App.Fresh();
			Host.Load("Start");
			Host.Wait(2f);
		}

		static PlayerPreferance Saved()
		{
			// Parses the save file as XML on every call, so it sees only what the last save wrote;
			// test 13 turns IsEncrypt off before relying on it.
			return (PlayerPreferance)GameEngine.Deserialize(typeof(PlayerPreferance), App.SavedFile(), SerializationType.XML);
		}

		static int Total()
		{
			int total = 0;
			for (int k = 0; k < 16; k++)
			{
				total += App.Cell("Board/" + k / 4 + "/" + k % 4).GetData();
			}
			return total;
		}

		static string Text(string path)
		{
			return App.Find<TextMesh>(path).text;
		}

		static string Click(string path)
		{
			// Only the log written during the tap and the 0.6 s after it is returned, so Contains
			// checks cannot match earlier output.
			return App.Log(() =>
			{
				Host.Tap(path);
				Host.Wait(0.6f);
			});
		}

		// Key A held for a few frames.
		static string GameOver()
		{
			Player.SetKey(KeyCode.A, true);
			Host.Frames(3);
			Player.SetKey(KeyCode.A, false);
			// The key is let go before logging starts, so the text covers only the 11 s after,
			// where test 4 finds the score submit, ad and review lines.
			return App.Log(() => Host.Wait(11f));
		}

		/// <summary>
		/// Of registers one new object under each given notification name. Got grows only in
		/// OnMenuItem, so its count is the number of deliveries test 10 sees.
		/// </summary>
		class Observer : MonoBehaviour
		{
			public List<string> Got = new List<string>();

			public static Observer Of(params string[] names)
			{
				Observer o = new GameObject("Observer").AddComponent<Observer>();
				foreach (string name in names)
				{
					NotificationCentre.Instance.AddObserver(o, name);
				}
				return o;
			}

			void OnMenuItem()
			{
				Got.Add("OnMenuItem");
			}
		}

		// 1. First run saves the empty 4x4 grid and goes on to GamePlay; a later run loads the saved progress, or keeps an unreadable save until the next save.
		[Fact]
		public void StartSavesTheGridThenLoadsIt()
		{
			App.Start("Start");
			Assert.Equal("GamePlay", Player.LoadedScene);
			Assert.Equal(4, Saved().cellArray.Count);
			Assert.All(Saved().cellArray, row => Assert.Equal(new int[] { -1, -1, -1, -1 }, row));
			GS.PlayerProgress.HighScore = 77;
			GS.SavePlayerPreferences();
			App.Fresh();
			Host.Load("Start");
			Assert.Equal(77, GS.PlayerProgress.HighScore);
			Assert.Equal(4, GS.PlayerProgress.cellArray.Count);
			Assert.Equal("GamePlay", Player.LoadedScene);
			// The first 60 characters make an unreadable save. The reload must leave that file
			// untouched, and only the explicit save after it, which returns true, replaces it.
			string cut = App.SavedFile().Substring(0, 60);
			File.WriteAllText(Path.Combine(App.SaveDir, "GUEST.dat"), cut);
			App.Fresh();
			Host.Load("Start");
			Assert.Equal(cut, App.SavedFile());
			Assert.True(GS.SavePlayerPreferences());
			Assert.NotEqual(cut, App.SavedFile());
		}

		// 2. The saved grid fills the board; a drag of one band shows its running sum, lands on the last tile, saves all.
		[Fact]
		public void PlayMergesAPathAndSaves()
		{
			Play(Grid);
			Assert.Equal(40, App.Cell("Board/0/3").GetData());
			Assert.Equal(Grid.Sum().ToString(), Text("HUD/Score"));
			// 1 and 2 (band 0) show 3 and 0/2 adds its 3 for 6. The 40 on 0/3 is another band and
			// leaves the sum at 6.
			App.Hold("Board/0/0");
			App.Hold("Board/0/1");
			Assert.Equal("3", GameLogic.m_GameLogic._sumScore.text);
			App.Hold("Board/0/2");
			App.Hold("Board/0/3");
			Assert.Equal("6", GameLogic.m_GameLogic._sumScore.text);
			// The release merges the three-tile path into its last tile, 0/2, giving 6. The 40
			// stays, and the emptied 0/0 and 0/1 refill with 1 to 9.
			Host.Drag("Board/0/3");
			Assert.Equal(6, App.Cell("Board/0/2").GetData());
			Assert.Equal(40, App.Cell("Board/0/3").GetData());
			Assert.InRange(App.Cell("Board/0/0").GetData(), 1, 9);
			Assert.InRange(App.Cell("Board/0/1").GetData(), 1, 9);
			// Score, best and the saved HighScore all equal the new total, and the save holds
			// every cell in the same row-major order.
			Assert.Equal(Total().ToString(), Text("HUD/Score"));
			Assert.Equal(Total().ToString(), Text("HUD/Best"));
			PlayerPreferance saved = Saved();
			Assert.Equal(Total(), saved.HighScore);
			for (int k = 0; k < 16; k++)
			{
				int value = App.Cell("Board/" + k / 4 + "/" + k % 4).GetData();
				Assert.Equal(value, GS.PlayerProgress.cellArray[k / 4][k % 4]);
				Assert.Equal(value, saved.cellArray[k / 4][k % 4]);
			}
		}

		// 3. The tutorial's board and scripted paths; another path doesn't count; then a fresh game.
		[Fact]
		public void TutorialTakesOnlyTheScriptedPaths()
		{
			App.Start("Start");
			Host.Wait(3f);
			Assert.Equal(20, App.Cell("Board/0/0").GetData());
			// Every scripted path ends on Board/1/3, so its value after each step (4, 13, 37, then
			// 73) is the check.
			Host.Drag("Board/1/1", "Board/1/2", "Board/1/3");
			Assert.Equal(4, App.Cell("Board/1/3").GetData());
			Host.Drag("Board/0/1", "Board/1/1", "Board/1/2", "Board/1/3");
			Assert.Equal(13, App.Cell("Board/1/3").GetData());
			Host.Wait(4f);
			Host.Drag("Board/3/3", "Board/2/3", "Board/1/3");
			Assert.Equal(37, App.Cell("Board/1/3").GetData());
			Host.Drag("Board/0/3", "Board/1/3");
			Assert.Equal(73, App.Cell("Board/1/3").GetData());
			Assert.Equal("Let's go on...", Text("HUD/Hint"));
			Host.Wait(4f);
			// After the tutorial the flag is off in memory and in the save, the saved board is
			// empty with HighScore 0, and Board/1/3 is refilled with 1 to 9.
			Assert.False(GS.PlayerProgress.IsShowHelp);
			Assert.False(Saved().IsShowHelp);
			Assert.Equal(0, Saved().HighScore);
			Assert.All(Saved().cellArray, row => Assert.Equal(new int[] { -1, -1, -1, -1 }, row));
			Assert.InRange(App.Cell("Board/1/3").GetData(), 1, 9);
		}

		// 4. Key A ends the game: final and best score, the panel, leaderboard, interstitial, review on the 6th game.
		[Fact]
		public void GameOverShowsScoresAndPanel()
		{
			Play(Grid);
			// A ReviewCount of 5 makes this the sixth game, which asks for a review and saves the
			// count back as 0.
			GS.PlayerProgress.ReviewCount = 5;
			string log = GameOver();
			int total = Grid.Sum();
			Assert.Equal(total.ToString(), Text("HUD/Score"));
			Assert.Equal("Best: " + total, Text("GameOver/BestScore/BestText"));
			Assert.Equal(1.74f, GameObject.Find("GameOver/Share").transform.localScale.x);
			Assert.Equal(2.4f, GameObject.Find("GameOver/Restart").transform.localScale.x);
			Assert.Single(log.Split('\n'), l => l.Contains("[Swarm] submit " + total + " to leaderboard 19489"));
			Assert.Contains("[Chartboost] show interstitial Default", log);
			Assert.Contains("[Etcetera] ask for review", log);
			Assert.True(GS.IsInReview);
			Assert.Equal(0, Saved().ReviewCount);
			Assert.Equal(total, Saved().HighScore);
			Assert.Contains("[Swarm] leaderboard 19489: " + total, Click("GameOver/GameCenter"));
		}

		// 5. Idle after a merge blinks the first mergeable pair; a merged tile over 50 that can merge shows the colour hint.
		[Fact]
		public void HintsBlinkAndColourHint()
		{
			Play(Grid);
			// 30 and 28 merge into 58. Being over 50 and still mergeable, it brings up the colour
			// hint, while the saved ISHelpmsgshown stays false.
			Host.Drag("Board/1/2", "Board/1/3");
			Assert.Equal(58, App.Cell("Board/1/3").GetData());
			Assert.Equal("You can join\nany numbers of\nthe same color", Text("HUD/Hint"));
			Assert.False(Saved().ISHelpmsgshown);
			// No blink comes within 9 s of the merge, then exactly two punch lines, 0 then 1, in
			// the next 2 s.
			Assert.DoesNotContain("punch", App.Log(() => Host.Wait(9f)));
			string log = App.Log(() => Host.Wait(2f));
			Assert.Equal(new string[] { "[iTween] punch 0", "[iTween] punch 1" }, log.Split('\n').Where(l => l.Contains("punch")).Select(l => l.Trim()));
		}

		// 6. Sound, Pause, Resume, InApp's prompt, Restart.
		[Fact]
		public void ButtonsAct()
		{
			Play(Grid);
			Click("HUD/Sound");
			Assert.False(GS.PlayerProgress.IsSFX || GS.PlayerProgress.IsMusic || Saved().IsSFX || Saved().IsMusic);
			Assert.Equal("SoundOff", GameObject.Find("HUD/Sound").renderer.material.mainTexture.name);
			Assert.True(SFX.Instance.audio.mute && BGSound.Instance.audio.mute);
			Click("HUD/Pause");
			Assert.Equal("Pause", GameEngine.CurrentLayer);
			Assert.True(GameLogic.isPause);
			Click("PauseMenu/Resume");
			Assert.Equal("Base", GameEngine.CurrentLayer);
			Assert.False(GameLogic.isPause);
			Click("HUD/Pause");
			Assert.Contains("[Remove Ads for $0.99] [Restore Purchase]", Click("PauseMenu/InApp"));
			Assert.False(GameLogic.isPause);
			Assert.True(GS.IsFromRemoveAdsBtn);
			Click("HUD/Restart");
			// Restart empties the score text and every progress cell at once; 2 s later Board/3/2
			// holds a new 1 to 9.
			Assert.Equal(string.Empty, Text("HUD/Score"));
			Assert.All(GS.PlayerProgress.cellArray, row => Assert.Equal(new int[] { -1, -1, -1, -1 }, row));
			Host.Wait(2f);
			Assert.InRange(App.Cell("Board/3/2").GetData(), 1, 9);
		}

		// 7. Share: login, publish permission, dialog, result; the layer and the indicator come back.
		[Fact]
		public void ShareGoesThroughFacebook()
		{
			Play(Grid);
			GameOver();
			Assert.Contains("[Facebook] login with read permissions: email", Click("GameOver/Share"));
			Assert.Equal("Wait", GameEngine.CurrentLayer);
			Assert.NotNull(GameObject.Find("00_ScriptObject_S0/ProgressIndicator"));
			// The callbacks come in the order a share needs. Session open asks for publish
			// permission, its grant opens the dialog and saves ISPermissions, and a completed post
			// logs success and restores Base.
			Assert.Contains("ask publish permissions: publish_actions", App.Log(() => FacebookManager.sessionOpened()));
			Assert.Contains("[Facebook] share dialog: link=", App.Log(() => FacebookManager.reauthorizationSucceeded()));
			Assert.True(Saved().ISPermissions);
			Assert.Contains("Successfully posted", App.Log(() => FacebookManager.shareDialogSucceeded("completionGesture=post,didComplete=true")));
			Assert.Equal("Base", GameEngine.CurrentLayer);
			Assert.Null(GameObject.Find("00_ScriptObject_S0/ProgressIndicator"));
		}

		// 8. The review prompt's answers.
		[Fact]
		public void ReviewAnswersSetTheFlags()
		{
			App.Start("Start");
			// OK counts as a review only while GS.IsInReview is true; it then saves
			// IsAleradyRevied and clears IsInReview.
			Host.Native("EtceteraAndroidManager.alertButtonClicked", "OK");
			Assert.False(GS.PlayerProgress.IsAleradyRevied);
			GS.IsInReview = true;
			Host.Native("EtceteraAndroidManager.alertButtonClicked", "OK");
			Assert.True(GS.PlayerProgress.IsAleradyRevied && Saved().IsAleradyRevied);
			Assert.False(GS.IsInReview);
			GS.PlayerProgress.IsAleradyRevied = false;
			GS.IsInReview = true;
			// Remind-me-later only clears IsInReview. Opening the market marks and saves the
			// review even with IsInReview already false.
			Host.Native("EtceteraAndroidManager.askForReviewRemindMeLater", null);
			Assert.False(GS.IsInReview || GS.PlayerProgress.IsAleradyRevied);
			Host.Native("EtceteraAndroidManager.askForReviewWillOpenMarket", null);
			Assert.True(GS.PlayerProgress.IsAleradyRevied && Saved().IsAleradyRevied);
		}

		// 9. The help scene's swipes and Next steps; its end clears IsSwipeHelp and loads GamePlay.
		[Fact]
		public void HelpSceneStepsToGamePlay()
		{
			App.Start("Help");
			Host.Wait(2f);
			// Each Next moves one step. The row-0 drag under Help 1 lands 7 on 0/2, and after two
			// more Next taps and 2 s the row-1 drag lands 3 on 1/2.
			Click("Next");
			Assert.Equal("Help 1", Text("Header"));
			Host.Drag("HelpHud/0/0", "HelpHud/0/1", "HelpHud/0/2");
			Assert.Equal(7, App.Cell("HelpHud/0/2").GetData());
			Click("Next");
			Assert.Equal("Help 2", Text("Header"));
			Click("Next");
			Host.Wait(2f);
			Host.Drag("HelpHud/1/0", "HelpHud/1/1", "HelpHud/1/2");
			Assert.Equal(3, App.Cell("HelpHud/1/2").GetData());
			Click("Next");
			Click("Next");
			Assert.Equal("Let's Play", Text("Next/Label"));
			Click("Next");
			Assert.False(Saved().IsSwipeHelp);
			Assert.Equal("GamePlay", Player.LoadedScene);
		}

		// 10. The circular menu: a drag turns and snaps it, a tap turns an item into the slot, the slot's item acts.
		[Fact]
		public void CircularMenuTurnsAndSelects()
		{
			App.Start("Menu");
			Observer observer = Observer.Of("OnMenuItem");
			Host.Wait(1f);
			Assert.Equal("ITEM 3", Text("UIBackGround/TitleLine/MenuText"));
			Assert.Single(observer.Got);
			observer.Got.Clear();
			// A 60-pixel upward swipe at x = 500 turns the menu one 15-degree step, from 180 to
			// 195. Item2 takes the slot at scale 1.5, Item3 drops to 0.8, and no notification is
			// sent.
			Host.Swipe(new Vector3(500f, 300f, 0f), new Vector3(500f, 330f, 0f), new Vector3(500f, 360f, 0f));
			Host.Wait(1f);
			Assert.Equal(195f, GameObject.Find("Menu").transform.eulerAngles.z, 3);
			Assert.Equal("ITEM 2", Text("UIBackGround/TitleLine/MenuText"));
			Assert.Equal(1.5f, GameObject.Find("Menu/Item2").transform.localScale.x);
			Assert.Equal(0.8f, GameObject.Find("Menu/Item3").transform.localScale.x, 3);
			Assert.Empty(observer.Got);
			// Tapping the slot's item sends one. Tapping Item3 turns it back in, to 180 and ITEM
			// 3, and by the final count of 2 sends one more.
			Click("Menu/Item2");
			Assert.Single(observer.Got);
			Click("Menu/Item3");
			Host.Wait(1f);
			Assert.Equal(180f, GameObject.Find("Menu").transform.eulerAngles.z, 3);
			Assert.Equal("ITEM 3", Text("UIBackGround/TitleLine/MenuText"));
			Assert.Equal(2, observer.Got.Count);
		}

		// 11. The English language file's text; a language with no file falls back to English.
		[Fact]
		public void RegionalTextFallsBackToEnglish()
		{
			App.Start("Start");
			// The English entry gives Play for both code and message, with a font material set. An
			// unknown language falls back to English, and an unknown code gives an empty string,
			// not null.
			LanguageData play = MultilingualManager.GetRegionalText("Play");
			Assert.Equal("Play", play.Code);
			Assert.Equal("Play", play.Message);
			Assert.NotNull(play.FontMaterial);
			Assert.Equal("Play", MultilingualManager.GetRegionalText("Play", "Klingon").Message);
			Assert.Equal(string.Empty, MultilingualManager.GetRegionalText("Nothing").Message);
		}

		// 12. The tab-separated image list: read, remove by name, reset.
		[Fact]
		public void ImageListReadsRemovesResets()
		{
			App.Start("Start");
			// The list is read through App.InCommaCulture, so the exact 0.5f fields check that the
			// tab-separated numbers parse the same there.
			App.InCommaCulture(GS.ReadImageFromFolder);
			Assert.Equal(2, GS.ImageInfo.Count);
			ImageData second = GS.MainImageInfo[1];
			Assert.Equal(new object[] { "Image2", 0.5f, 0.5f, 0.5f, 0f, "Second" }, new object[] { second.FileName, second.XTailing, second.YTailing, second.Xoffset, second.Yoffset, second.Answer });
			GS.RemoveRevealedImage("Image1");
			Assert.Equal("Image2", GS.ImageInfo.Single().FileName);
			Assert.Equal(2, GS.MainImageInfo.Count);
			GS.ResetImageData();
			Assert.Equal(2, GS.ImageInfo.Count);
		}

		// 13. Encrypted saving and loading, the resets, ChangeLayer.
		[Fact]
		public void SavingResetsAndLayers()
		{
			App.Start("Start");
			GS gs = App.Find<GS>("00_ScriptObject_S0");
			GS.IsEncrypt = true;
			GS.PlayerProgress.HighScore = 42;
			GS.PlayerProgress.cellArray[1][2] = 9;
			GS.SavePlayerPreferences();
			// Encrypted, the file must not contain the field name HighScore. Yet loading into a
			// new PlayerPreferance returns true and restores 42 and the 9 at row 1, column 2.
			Assert.DoesNotContain("HighScore", App.SavedFile());
			GS.PlayerProgress = new PlayerPreferance();
			Assert.True(GS.LoadPlayerPreferences());
			Assert.Equal(42, GS.PlayerProgress.HighScore);
			Assert.Equal(9, GS.PlayerProgress.cellArray[1][2]);
			// Encryption goes off before the resets so their saves can be read by Saved.
			// ResetScore zeroes HighScore but keeps IsSFX false, ResetSettings restores IsSFX, and
			// ResetGame empties cellArray.
			GS.IsEncrypt = false;
			GS.PlayerProgress.IsSFX = false;
			gs.ResetScore();
			Assert.Equal(0, Saved().HighScore);
			Assert.False(Saved().IsSFX);
			gs.ResetSettings();
			Assert.True(Saved().IsSFX);
			gs.ResetGame();
			Assert.Empty(Saved().cellArray);
			// The coroutine holds the Wait layer through its delay: still Wait at 0.9 s of the 1
			// s, Pause by 1.1 s.
			gs.StartCoroutine(gs.ChangeLayer(1f, "Pause"));
			Host.Wait(0.9f);
			Assert.Equal("Wait", GameEngine.CurrentLayer);
			Host.Wait(0.2f);
			Assert.Equal("Pause", GameEngine.CurrentLayer);
		}

		// 14. Each release pushes the trail forward.
		[Fact]
		public void TrailIsPushedOnRelease()
		{
			App.Start("Start");
			Rigidbody body = App.Find<Rigidbody>("Trail");
			Host.Swipe(new Vector3(320f, 100f, 0f));
			// A one-point swipe gives a positive z velocity and, three frames later, a larger z
			// position. A second swipe doubles the velocity, so each release adds the same push.
			float push = body.velocity.z;
			float z = body.transform.position.z;
			Host.Frames(3);
			Assert.True(push > 0f && body.transform.position.z > z);
			Host.Swipe(new Vector3(320f, 100f, 0f));
			Assert.Equal(2f * push, body.velocity.z, 4);
		}

		// 15. Remove ads: unpaid, the purchase fails; once the store owns it, Restore turns the ads off.
		[Fact]
		public void RemoveAdsAsksTheStore()
		{
			Play(Grid);
			Click("HUD/Pause");
			Click("PauseMenu/InApp");
			Host.Native("EtceteraAndroidManager.alertButtonClicked", "Remove Ads for $0.99");
			// While the product is unowned, the purchase sits on Wait and alerts within 0.1 s that
			// no purchase was made, and ads stay on in the save. The alert's OK then returns to
			// Base and hides the indicator.
			Assert.Equal("Wait", GameEngine.CurrentLayer);
			Assert.Contains("[Etcetera] alert: I Hate Maths: No purchase was made. [OK]", App.Log(() => Host.Wait(0.1f)));
			Assert.True(Saved().IsShowAds);
			Host.Native("EtceteraAndroidManager.alertButtonClicked", "OK");
			Assert.Equal("Base", GameEngine.CurrentLayer);
			Assert.Null(GameObject.Find("00_ScriptObject_S0/ProgressIndicator"));
			((List<string>)typeof(GoogleIAB).GetField("owned", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Add("removeads.maths");
			Click("HUD/Pause");
			Click("PauseMenu/InApp");
			// The product id was just added to the private static owned list of GoogleIAB through
			// reflection, so this Restore finds it. Ads go off in the save, and the next game over
			// logs no interstitial.
			Host.Native("EtceteraAndroidManager.alertButtonClicked", "Restore Purchase");
			Host.Wait(0.1f);
			Assert.False(Saved().IsShowAds);
			Host.Native("EtceteraAndroidManager.alertButtonClicked", "OK");
			Assert.DoesNotContain("interstitial", GameOver());
		}
	}
}
