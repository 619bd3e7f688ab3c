// Stand-in for UnityEngine (Unity engine): Resources (the host's registered prefabs, else the data files shipped under
// Assets/Resources), TextAsset, and UnityEngine.SceneManagement (scenes the host builds).
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			if (EngineHost.prefabs.TryGetValue(path, out GameObject prefab))
				return prefab;
			foreach (string ext in new[] { ".csv", ".txt", ".json", "" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ext);
				if (File.Exists(file))
					return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	// A scene load takes place at the end of the current frame.
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }

		public static void LoadSceneAsync(string sceneName) { EngineHost.RequestScene(sceneName); }

		public static Scene GetActiveScene() { return new Scene { name = EngineHost.ActiveScene }; }
	}
}
