// Stand-in for the phone's message box (XNA's GamerServices), which MonoGame lacks: a message box
// begun as a Task<int?> ends with the index of the button chosen.
using System;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices {
	public static class Guide
	{
		public static int? EndShowMessageBox(IAsyncResult result)
		{
			return ((Task<int?>)result).Result;
		}
	}
}

// Game1 imports the phone's System.Windows and uses nothing from it.
namespace System.Windows {
}
