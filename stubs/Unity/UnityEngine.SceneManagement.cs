// Stand-in for UnityEngine.SceneManagement: no scene loads here; LoadScene says which, and ends the current scene's objects.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static void LoadScene(int sceneBuildIndex)
    {
        Debug.Log("LoadScene " + sceneBuildIndex);
        Host.Clear();
    }
}
