// Stand-in for the Unity engine: scenes and resources. Scenes are not files: the host registers
// a builder for each scene name (Player.AddScene) and a prefab for each resource (Player.Prefab).
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) => Player.Asset(path);
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		// isDone turns true once the scene has loaded on a following frame.
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Player.QueueLoad(sceneName, mode);

		// Loads in single mode on the next frame.
		public static void LoadScene(string sceneName) => Player.QueueLoad(sceneName, LoadSceneMode.Single);

		public static Scene GetSceneByName(string name) => new Scene { name = name };

		// New objects go into the active scene.
		public static bool SetActiveScene(Scene scene)
		{
			Player.activeScene = scene.name;
			return true;
		}
	}
}
