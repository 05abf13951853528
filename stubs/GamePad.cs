// Stand-in for the phone's Back key, which MonoGame's desktop build reports only from a game pad:
// Escape is Back, pressed for as long as the key is held.
using System;

namespace Microsoft.Xna.Framework.Input {
	public static class GamePad
	{
		// MonoGame refreshes the keyboard only in the loop of Game.Run: a test replaces this.
		public static Func<KeyboardState> ReadKeyboard = () => Keyboard.GetState();

		public static GamePadState GetState(PlayerIndex playerIndex)
		{
			return new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(ReadKeyboard().IsKeyDown(Keys.Escape) ? Buttons.Back : 0), new GamePadDPad());
		}
	}
}
