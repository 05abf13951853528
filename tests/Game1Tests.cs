/*
 * Drives Game1 frame by frame without MonoGame's loop, to check its start, a full game of ten
 * words, the language band and the Back key. TestGame points the stubs' TouchPanel and GamePad
 * readers at its own Mouse and Back fields, so input set before a frame is what that frame's
 * Update sees. Private fields of Game1 and of MonoGame's Game are read by reflection, so renaming
 * one breaks these tests only at run time. The test class reads the static settings instance, and
 * test 3 shows the game writes to that same instance; each test's constructor clears it.
 */
extern alias game;
using System;
using System.IO.IsolatedStorage;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using TouchPanel = game::Microsoft.Xna.Framework.Input.Touch.TouchPanel;
using GamePad = game::Microsoft.Xna.Framework.Input.GamePad;

namespace Color_fighting.Tests {
	// Game1 as the phone runs it: a frame is Update then Draw, 33.3 ms apart, with the finger and
	// the Back key set by the test.
	class TestGame : Game1
	{
		public MouseState Mouse;
		public bool Back;
		/// <summary>
		/// Start of the test clock; each Frame adds one TargetElapsedTime before using it.
		/// </summary>
		TimeSpan time = TimeSpan.FromSeconds(1);

		public TestGame()
		{
			// These readers are static, so the last TestGame built decides what every game reads.
			TouchPanel.ReadMouse = () => Mouse;
			GamePad.ReadKeyboard = () => Back ? new KeyboardState(Keys.Escape) : new KeyboardState();
		}

		public T Get<T>(string name)
		{
			// GetField gives null for a wrong name, which then fails here with a
			// NullReferenceException.
			return (T)typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
		}

		public bool Ended
		{
			// Exit only sets this flag and leaves stopping to the loop of Run, which the tests
			// never call, so the flag is how they see that Exit was called.
			get { return (bool)typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this); }
		}

		public void Frame()
		{
			time += TargetElapsedTime;
			// Each frame passes exactly one target step as elapsed time, as a fixed-step loop
			// would.
			GameTime gameTime = new GameTime(time, TargetElapsedTime);
			Update(gameTime);
			Draw(gameTime);
		}

		public void Tap(int x, int y)
		{
			// The first frame sees the button go down and gets a Pressed touch; the second sees it
			// up and gets Released, so every tap takes exactly two frames.
			Mouse = new MouseState(x, y, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
			Frame();
			Mouse = new MouseState(x, y, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
			Frame();
		}

		public void PressBack(int frames)
		{
			Back = true;
			for (int i = 0; i < frames; i++)
			{
				Frame();
			}
			// One frame with Back up after the held frames lets the game see the release.
			Back = false;
			Frame();
		}

		public void WaitForWord()
		{
			// Runs frames until step is 12, when a word waits for an answer; there is no frame
			// limit.
			while (Get<int>("step") != 12)
			{
				Frame();
			}
		}
	}

	public class Game1Tests : IDisposable
	{
		IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
		TestGame game;

		public Game1Tests()
		{
			// Clears only the dictionary in memory; a file from an earlier Save stays until saved
			// over.
			settings.Clear();
		}

		TestGame Start()
		{
			game = new TestGame();
			// RunOneFrame makes MonoGame initialize the game and load its content before its first
			// Update, which Frame alone would skip.
			game.RunOneFrame();
			return game;
		}

		public void Dispose()
		{
			game.Dispose();
		}

		[Fact]
		public void StartShowsTheBestScoreAndLanguageOfTheLastRun()
		{
			settings["openLevel"] = 1234.0;
			settings["lang"] = 2;
			settings.Save();
			// A new run reads the settings from their file.
			typeof(IsolatedStorageSettings).GetField("applicationSettings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

			Start();

			Assert.Equal(1234.0, game.Get<double>("Record"));
			Assert.Equal(2, game.Get<int>("lang"));
		}

		[Fact]
		public void GameOfTenWordsEndsOnTheResultsAndKeepsTheBestScore()
		{
			Start().Tap(100, 200);
			game.Tap(120, 300);
			Assert.Equal(11, game.Get<int>("step"));
			Assert.Equal(10, game.Get<int>("lefttest"));

			for (int answer = 0; answer < 10; answer++)
			{
				game.WaitForWord();
				// The first three answers tap the tile after the right one among six, always a
				// wrong tile (ColorTrue 5 gives tile 0); the other seven tap the right one.
				int tile = answer < 3 ? (game.Get<int>("ColorTrue") + 1) % 6 : game.Get<int>("ColorTrue");
				Rectangle[] tiles = game.Get<Rectangle[]>("bigbtns");
				game.Tap(tiles[tile].Center.X, tiles[tile].Center.Y);
			}

			Assert.Equal(8, game.Get<int>("step"));
			Assert.Equal(3.0, game.Get<double>("errors"));
			// Each error costs 3000 from 20000 and the game's total time is taken off: with
			// totaltime 4000, 20000 - 9000 - 4000 = 7000.
			double score = 20000 - 3 * 3000 - game.Get<double>("totaltime");
			Assert.Equal(score, game.Get<double>("score"));
			Assert.Equal(score, game.Get<double>("Record"));
			Assert.Equal(score, (double)settings["openLevel"]);
		}

		[Fact]
		public void TopBandCyclesTheLanguageAndExitSavesIt()
		{
			Start();
			// Each tap on the top band moves the language on by one, wrapping after 2, from the 0
			// the cleared settings leave.
			foreach (int lang in new int[] { 1, 2, 0, 1 })
			{
				game.Tap(300, 50);
				Assert.Equal(lang, game.Get<int>("lang"));
			}
			// Changing the language alone stores nothing; the exit tap below writes it.
			Assert.False(settings.Contains("lang"));

			game.Tap(100, 700);

			Assert.True(game.Ended);
			Assert.Equal(1, (int)settings["lang"]);
		}

		[Fact]
		public void BackLeavesTheGameForTheMenuThenEndsIt()
		{
			settings["openLevel"] = 500.0;
			settings["lang"] = 1;
			Start().Tap(100, 200);
			game.WaitForWord();

			// Held over several frames, Back is one press.
			game.PressBack(3);
			Assert.Equal(1, game.Get<int>("step"));
			Assert.False(game.Ended);

			// Clearing here proves that the values found after the second Back were written by the
			// game on exit, not left over from the setup.
			settings.Clear();
			game.PressBack(1);
			Assert.True(game.Ended);
			Assert.Equal(500.0, (double)settings["openLevel"]);
			Assert.Equal(1, (int)settings["lang"]);
		}
	}
}
