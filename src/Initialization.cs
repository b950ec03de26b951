/*
 * Boot scene script. Awake publishes and initialises the IAP service before any Start runs. Start
 * caps the frame rate, caches ads, migrates the old save data, starts game-service sign-in, and
 * loads the next scene after one second.
 */
using UnityEngine;

public class Initialization : MonoBehaviour {

    public IAPService iAPService;

    public string nextSceneName = "MainMenu";

    void Awake() {
        IAPService.Instance = iAPService;
        iAPService.Init();
    }

    void Start() {
        Application.targetFrameRate = 60;
        var scenario = User.Player.GameScenario;

        Debug.Log(scenario.ScenarioLevels.Count);


        AdvService.Instance.CacheAdvertisment();
        Legacy.UpdatePlayerData(User.Player);
        GameService.Instance.Authenticate();
 

        // The one-second delay lets the asynchronous work above begin before the scene changes.
        Invoke("LoadMainMenu", 1f);

    
    }

    void LoadMainMenu() {
        Application.LoadLevel(nextSceneName);
    }
}
