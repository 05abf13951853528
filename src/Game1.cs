/*
 * Runs a color-word reaction game: a color name is shown in a randomly chosen ink, and the player
 * taps the one of six colored buttons that matches the word, not the ink. Update reads the back
 * button and touch input and advances the integer step field, and Draw reads that field to choose
 * what to render: 1 is the menu, 10 to 13 a round, 8 the results. Timer holds the game time in
 * milliseconds at which the next timed transition fires. The best score is kept in Record and
 * stored with the language index through Load and Save in isolated storage.
 */
using System;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System.Windows;

namespace Color_fighting {
	public class Game1 : Game
	{
		GraphicsDeviceManager graphics;
		SpriteBatch spriteBatch;
		Texture2D img_bigbtn;

		Vector2 text_color;
		Vector2 text_score;

		SpriteFont[] Fonts;

		private Rectangle[] bigbtns = new Rectangle[6];
		private Color[] Colors = new Color[6];

		// шаг 
		int step = 1;
		// Следующее событие во времени
		double Timer;

		// Цвет правильный
		int ColorTrue;
		/// <summary>
		/// Index into Colors used as the ink of the shown word; it is drawn independently of
		/// ColorTrue, so the two can coincide.
		/// </summary>
		int ColorFalse;

		Random rand = new Random();

		/// <summary>
		/// Starts at 20000 each round, loses the elapsed milliseconds while a word is shown and
		/// 3000 per wrong tap, and is only clamped to zero when the round ends.
		/// </summary>
		double score;
		int totaltest = 10;
		/// <summary>
		/// Questions still to answer; the countdown is drawn only while this equals totaltest, that
		/// is, before the first answer.
		/// </summary>
		int lefttest;

		/// <summary>
		/// Row index into the three string tables, cycling 0 to 2.
		/// </summary>
		int lang = 0;
		string[,] string_color;
		string[,] string_result;
		string[,] string_menu;

		// Ошибки
		double totaltime, errors;
		double Record;
		/// <summary>
		/// Back button state from the previous Update, so the code reacts only when the button goes
		/// down.
		/// </summary>
		bool backDown;

		public Game1()
		{

			graphics = new GraphicsDeviceManager(this);
			Content.RootDirectory = "Content";
			// 333333 ticks is about 33.3 ms, so Update runs about 30 times a second and each frame
			// in step 12 takes about 33 points.
			TargetElapsedTime = TimeSpan.FromTicks(333333);

			graphics.PreferredBackBufferWidth = 480;
			graphics.PreferredBackBufferHeight = 800;
			graphics.IsFullScreen = true;

			InactiveSleepTime = TimeSpan.FromSeconds(1.0);
		}

		protected override void Initialize()
		{
			base.Initialize();
		}


		protected override void LoadContent()
		{
			// Create a new SpriteBatch, which can be used to draw textures.
			spriteBatch = new SpriteBatch(GraphicsDevice);

			img_bigbtn = Content.Load<Texture2D>("bbig");
			Fonts = new SpriteFont[3];
			Fonts[0] = Content.Load<SpriteFont>("SpriteFont1");
			Fonts[1] = Content.Load<SpriteFont>("SpriteFont2");



			// In every table the first index is lang, so all three tables must keep the same
			// language order; the second index of string_color matches Colors.
			string_color = new string[3, 6];
			string_color[0, 0] = "red";
			string_color[0, 1] = "orange";
			string_color[0, 2] = "yellow";
			string_color[0, 3] = "green";
			string_color[0, 4] = "blue";
			string_color[0, 5] = "purple";

			string_color[1, 0] = "rot";
			string_color[1, 1] = "orange";
			string_color[1, 2] = "gelb";
			string_color[1, 3] = "grün";
			string_color[1, 4] = "blau";
			string_color[1, 5] = "lila";

			string_color[2, 0] = "rouge";
			string_color[2, 1] = "orange";
			string_color[2, 2] = "jaune";
			string_color[2, 3] = "vert";
			string_color[2, 4] = "bleu";
			string_color[2, 5] = "violet";

			string_result = new string[,] {

				{"Results " , "Errors ", "Correctly ", "Success ", "Time ", "Points "}, 
				{"Ergebnisse ", "Fehler ", "Korrekt ", "Erfolg ", "Zeit ", "Punkte "}, 
				{"Résultats " , "Erreurs ", "Correctement ", "Succès ", "Temps ", "Points "}
			   
			};
			string_menu = new string[,] {

				{"Start" , "Exit" , "Scores" , "English" }, 
				{"Starten", "Ausgang", "Ticker", "Deutsch"}, 
				{"Lancer", "Sortie", "Partitions", "Français"}
			   
			};


			Colors[0] = Color.Red;
			Colors[1] = Color.Orange;
			Colors[2] = Color.Yellow;
			Colors[3] = Color.Green;
			Colors[4] = Color.Blue;
			Colors[5] = Color.Purple;



			Record = Load();

		}


		private void OnEndShowMessageBox(IAsyncResult result)
		{
			// Stores the index of the chosen message box button as the language row.
			lang = (int)Guide.EndShowMessageBox(result);
		}








		protected override void UnloadContent()
		{
		}

		protected override void Update(GameTime gameTime)
		{
			bool backWasDown = backDown;
			backDown = GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed;
			// Acting only on the change from up to down keeps a held button from firing every
			// frame; outside the menu it abandons the round without saving.
			if (backDown && !backWasDown)
			{
				if (step == 1)
				{
					this.Exit();
					Save(Record);
				}
				else
				{
					
					step = 1;
				}
			}


			TouchCollection tc = TouchPanel.GetState();
			int tx, ty;
			foreach (TouchLocation tl in tc)
			{

				tx = (int)tl.Position.X;
				ty = (int)tl.Position.Y;
				if (step == 1)
				{



					// The menu is split by height: above 100 cycles the language 0, 1, 2, 0; 100
					// to 300 starts a round; below 600 exits on any touch state, and exactly 100
					// hits no band.
					if (ty < 100 && tl.State == TouchLocationState.Pressed)
					{
						lang++;
						if (lang > 2) lang = 0;
					}

					if (ty > 100 && ty < 300 && tl.State == TouchLocationState.Pressed)
					{
						StartSingle();
					}
					if (ty > 600)
					{
						this.Exit();
						Save(Record);
					}


				}
				else
				{

					// Taps are scored only while a word is shown; Select moves step away from 12,
					// so later touches in the same frame are ignored.
					if (step == 12 && tl.State == TouchLocationState.Pressed)
					{
						for (int i = 0; i < 6; i++)
						{


							if (bigbtns[i].Contains(tx, ty))
							{

								Select(i == ColorTrue);
							}
						}
					}
				}
			}

			// игровое время
			if (step == 12)
			{
				// The frame's whole milliseconds are charged to both the score and the total time.
				int mls = (int)gameTime.ElapsedGameTime.TotalMilliseconds;
				score = score - mls;
				totaltime = totaltime + mls;
			}

			// обработка таймера
			if (gameTime.TotalGameTime.TotalMilliseconds > Timer)
			{



				switch (step)
				{
					// Timer is already in the past when a round starts, so step 10 passes on the
					// next Update and sets a 3-second countdown.
					case 10:
						step = 11;
						Timer = gameTime.TotalGameTime.TotalMilliseconds + 3000;
						break;
					case 11:
						// Both indices run from 0 to 5; step 12 has no timer, so the word stays
						// until a tap.
						ColorTrue = rand.Next(0, 6);
						ColorFalse = rand.Next(0, 6);
						step = 12;
						break;

					// After each answer a 500 ms blank comes before the next word.
					case 13:
						step = 11;
						Timer = gameTime.TotalGameTime.TotalMilliseconds + 500;
						break;
				}


			}

			base.Update(gameTime);
		}
		protected override void Draw(GameTime gameTime)
		{
			GraphicsDevice.Clear(Color.Black);

			spriteBatch.Begin();


			// меню
			if(step== 1)
			{

				spriteBatch.DrawString(Fonts[1], string_menu[lang,2]+"  "+Record.ToString(), new Vector2(0, 0), Color.White);
				spriteBatch.DrawString(Fonts[0], string_menu[lang,0], new Vector2(50, 200), Color.White);
				spriteBatch.DrawString(Fonts[0], string_menu[lang,1], new Vector2(50, 700), Color.White);

				spriteBatch.DrawString(Fonts[1], string_menu[lang,3], new Vector2(300, 0), Color.White);

			}


			if (step > 9)
			{



				// обратны отсчёт
				if (step == 11 && lefttest == totaltest)
				{
					// Whole seconds left, truncated: 2500 ms remaining shows 2, and the last
					// second shows 0.
					spriteBatch.DrawString(Fonts[0], ((int)(Timer - gameTime.TotalGameTime.TotalMilliseconds) / 1000).ToString(), text_color, Color.White);
				}
				// Баллы
				if (score > 0)
				{
					spriteBatch.DrawString(Fonts[1], score.ToString(), new Vector2(0, 0), Color.White);
				}
				else
				{
					spriteBatch.DrawString(Fonts[1], "0", new Vector2(0, 0), Color.White);
				}


				if (step == 12)
				{
					// The text names ColorTrue but is tinted with ColorFalse.
					spriteBatch.DrawString(Fonts[0], string_color[lang,ColorTrue], text_color, Colors[ColorFalse]);
				}




				for (int i = 0; i < 6; i++)
				{

					// In step 13 only the buttons and score are drawn, which gives the blank pause
					// between words.
					spriteBatch.Draw(img_bigbtn, bigbtns[i], Colors[i]);


				}
			}


			if (step == 8)
			{
				spriteBatch.DrawString(Fonts[0], string_result[lang ,0], new Vector2(0, 0), Color.White);
				spriteBatch.DrawString(Fonts[1], string_result[lang, 1] + errors, new Vector2(0, 200), Color.White);
				spriteBatch.DrawString(Fonts[1], string_result[lang,2] + (totaltest - errors), new Vector2(0, 300), Color.White);
				// errors is a double, so the division is floating point: 3 errors gives
				// (10-3)/10*100 = 70%.
				spriteBatch.DrawString(Fonts[1], string_result[lang ,3] + (int)((totaltest - errors) / totaltest * 100) + "%", new Vector2(0, 400), Color.White);
				spriteBatch.DrawString(Fonts[1], string_result[lang ,4] + totaltime + " ms", new Vector2(0, 500), Color.White);
				spriteBatch.DrawString(Fonts[1], string_result[lang ,5] + score, new Vector2(0, 600), Color.White);
			}



			spriteBatch.End();
			base.Draw(gameTime);
		}

		void StartSingle()
		{
			totaltime = 0;
			errors = 0;
			score = 20000;
			lefttest = totaltest;

			
			text_color = new Vector2(100, 70);

			for (int i = 0; i < 6; i++)
			{

				// Two columns of 240 and three rows of 200 from y=200 fill the 480x800 screen
				// below the word; for example, i=3 gives x=240, y=400.
				bigbtns[i] = new Rectangle((i % 2) * 240, 200 + (i / 2) * 200, 240, 200);


			}

			step = 10;
		}


		void Select(bool isok)
		{
			
			if (!isok)
			{
				errors++;
				score = score - 3000;
			}
			lefttest--;
			if (lefttest == 0)
			{
				if (score < 0)
				{
					score = 0;

				}
				step = 8;

				// Only a better score is saved, and it is clamped at zero first, so a negative
				// round never becomes the record.
				if (score > Record)
				{

					Record = score;
					Save(score);
				}
			}
			else
			{
				// Показ пустой
				step = 13;
			}
		}

		public double Load() { // Загрузка из внутренней памяти  
			// lang is restored only when a score was saved before; if the lang key is missing, the
			// out parameter sets it to 0.
			if (IsolatedStorageSettings.ApplicationSettings.Contains("openLevel"))
			{
				double a;

				IsolatedStorageSettings.ApplicationSettings.TryGetValue<double>("openLevel", out a);
				IsolatedStorageSettings.ApplicationSettings.TryGetValue<int>("lang", out lang);
				return a;
			}
			else
			{
				return 0;
			}
		}
		public void Save(double r)
		{ // Сохранение во внутренней памяти параметра r  
			IsolatedStorageSettings.ApplicationSettings["openLevel"] = r;
			// The language is written next to the score so that Load restores both.
			IsolatedStorageSettings.ApplicationSettings["lang"] = lang;
			IsolatedStorageSettings.ApplicationSettings.Save();
		}

	}
}
