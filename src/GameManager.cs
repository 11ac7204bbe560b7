/*
 * Singleton component that drives the game's states: each public state method reports a state
 * through GameManagerModel, then adjusts the sound mixer, UI or ads. Start first enters Prepare,
 * then shows the home UI and banner.
 */
using UnityEngine;
using AlneZo;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public bool isTutorialActive;

    public static GameManager Instance;
	private void Awake() {
		// Set in Awake so other scripts can use Instance from their Start; a later GameManager
		// overwrites it.
		Instance=this;
	}
    void Start()
    {
        Prepare();
     
        if (DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KIsTutorial, string.Empty) == string.Empty)
        {
            //true
            isTutorialActive = true;
        }
        else
        {
            //false
            isTutorialActive = false;
        }
        // Overrides the stored tutorial value read above, so the flag always ends false.
        isTutorialActive = false;
        HomeScript.Instance.ShowHomeUI(true);
        PhoenixAds.Instance.ShowBanner();
        HomeScript.Instance.IsFirst = true;
    }
    private void OnEnable()
    {
        SceneManager.sceneLoaded += SceneManager_sceneLoaded; 
    }

	private void OnDisable()
	{
        // Unsubscribing keeps the static event from calling back into a disabled or destroyed
        // object.
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;

    }

    private void SceneManager_sceneLoaded(Scene loadedScene, LoadSceneMode mode)
    {
        
    
    }

    public static void GameState(AlneZo.GameManagerModel.GameState state)
    {
        GameManagerModel.AlneZotateChanged(state);
    }
    public void GameOver()
    {
        GameState(GameManagerModel.GameState.GameOver);
        HomeScript.Instance.ShowHomeUI(false);
        PhoenixRemoveAdsPop.IncrementCounter();
        HudScript.Instance.HudActivated();
       

    }
    public void Revive()
    {
        GameState(GameManagerModel.GameState.Revive);
        PhoenixSound.Instance.SetMixer(true);
    }
    public void Playing()
    {
        GameState(GameManagerModel.GameState.Playing);

        PhoenixSound.Instance.SetMixer(false);

    }
    public void Prepare()
    {
        GameState(AlneZo.GameManagerModel.GameState.Prepare);
        PhoenixSound.Instance.SetMixer(false);

    }
    public void Pause()
    {
        // Paused and Revive pass true to SetMixer; Playing and Prepare pass false.
        GameState(AlneZo.GameManagerModel.GameState.Paused);
        PhoenixSound.Instance.SetMixer(true);
    }



    

}
