// Stand-in for the phone's touch screen, which MonoGame's desktop build never fills: the left mouse
// button is the finger, one touch at the mouse position.
using System;

namespace Microsoft.Xna.Framework.Input.Touch {
	public static class TouchPanel
	{
		// MonoGame refreshes the mouse only in the loop of Game.Run: a test replaces this.
		public static Func<MouseState> ReadMouse = () => Mouse.GetState();
		static bool down;

		public static TouchCollection GetState()
		{
			MouseState mouse = ReadMouse();
			bool was = down;
			down = mouse.LeftButton == ButtonState.Pressed;
			if (!down && !was)
			{
				return new TouchCollection(new TouchLocation[0]);
			}
			TouchLocationState state = !was ? TouchLocationState.Pressed : down ? TouchLocationState.Moved : TouchLocationState.Released;
			return new TouchCollection(new TouchLocation[] { new TouchLocation(0, state, new Vector2(mouse.X, mouse.Y)) });
		}
	}
}
