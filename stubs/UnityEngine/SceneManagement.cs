// Stand-in for the Unity engine: UnityEngine.SceneManagement, present for the scripts' using lines.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
