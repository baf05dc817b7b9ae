// A plain stand-in for the Unity engine, which can't run here: no scene files exist, so loading
// one records the build index asked for.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int lastLoadedBuildIndex { get; private set; } = -1;
        public static void LoadScene(int sceneBuildIndex) { lastLoadedBuildIndex = sceneBuildIndex; }
    }
}

namespace UnityEngine.UI
{
    // Cheats names this namespace and calls nothing in it; this marker keeps it alive.
    internal class Marker { }
}
