// Stand-in for the phone's IsolatedStorageSettings, which no package serves: the game's settings,
// kept in a file of .NET's user isolated storage so that they last from one run to the next.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace System.IO.IsolatedStorage {
	public class IsolatedStorageSettings : Dictionary<string, object>
	{
		const string FileName = "ApplicationSettings.xml";
		static DataContractSerializer serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
		static IsolatedStorageSettings applicationSettings;

		public static IsolatedStorageSettings ApplicationSettings
		{
			get
			{
				if (applicationSettings == null)
				{
					applicationSettings = new IsolatedStorageSettings();
					using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
					{
						if (store.FileExists(FileName))
						{
							using (Stream stream = store.OpenFile(FileName, FileMode.Open))
							{
								foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)serializer.ReadObject(stream))
								{
									applicationSettings[pair.Key] = pair.Value;
								}
							}
						}
					}
				}
				return applicationSettings;
			}
		}

		public bool Contains(string key)
		{
			return ContainsKey(key);
		}

		public bool TryGetValue<T>(string key, out T value)
		{
			object o;
			bool found = base.TryGetValue(key, out o);
			value = found ? (T)o : default(T);
			return found;
		}

		public void Save()
		{
			using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
			using (Stream stream = store.CreateFile(FileName))
			{
				serializer.WriteObject(stream, new Dictionary<string, object>(this));
			}
		}
	}
}
