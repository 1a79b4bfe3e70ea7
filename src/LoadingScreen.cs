using UnityEngine;

/// The loading scene's screen: it stays across the load it starts (GameManager.instance.levelToLoad)
/// until DD_GameplayManager.EndLoading destroys it. Its child AudioListener is set up by the scene.
public class LoadingScreen : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		GameManager.LoadLevel(GameManager.instance.levelToLoad);
	}
}
