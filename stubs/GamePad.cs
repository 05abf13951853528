// Stand-in for the phone's Back key, which MonoGame's desktop build reports only from a game pad:
// Escape is Back, pressed on one frame for each press of the key, as the phone reports it.
using System;

namespace Microsoft.Xna.Framework.Input {
	public static class GamePad
	{
		// MonoGame refreshes the keyboard only in the loop of Game.Run: a test replaces this.
		public static Func<KeyboardState> ReadKeyboard = () => Keyboard.GetState();
		static bool down;

		public static GamePadState GetState(PlayerIndex playerIndex)
		{
			bool was = down;
			down = ReadKeyboard().IsKeyDown(Keys.Escape);
			return new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(down && !was ? Buttons.Back : 0), new GamePadDPad());
		}
	}
}
