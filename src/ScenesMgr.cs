/*
 * Loads scenes by a build index taken from the GameType value, so the enum order must match the
 * scene order in the build settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public enum GameType
{
    MainScene,
    PointGameScene,
    OnlineGameScene,
    StepGameScene,
}

public class ScenesMgr : UnitySingleton<ScenesMgr>
{
    public void LoadGame(GameType gameType)
    {
        SceneManager.LoadScene((int)gameType);
    }

}
