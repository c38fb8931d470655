using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Instantiated from a prefab to change scenes: it keeps itself across the load and goes away once
/// the new scene is there.
/// </summary>
public class Loader : MonoBehaviour
{
    // The names are the scene names.
    public enum Scenes { Menu, PreFase1, PreFase2, PreFase3, Fase1, Fase2, Fase3, Final }

    public enum Cities { CIDADE_1 }

    public void ChangeScene(Scenes scene, bool loadAsync, Cities city)
    {
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += SceneLoaded;
        SceneManager.LoadScene(scene.ToString());
    }

    private void SceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SceneManager.sceneLoaded -= SceneLoaded;
        Destroy(gameObject);
    }
}
