// A stand-in for the Unity engine's scene manager (see UnityEngine.cs).
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // Like Unity, the scene is loaded once the current frame is over.
    public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
}
