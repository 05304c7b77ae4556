// Stand-in for Unity's scene loading: the host builds the scene at the end of the frame.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
	public static System.Action<string> _build;
	internal static string _next;

	public static void LoadScene(string sceneName) => _next = sceneName;
}
