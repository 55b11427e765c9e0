/*
 * Drives a material's detail emission from the in-game hour and the fishing player's height. The
 * game controller is looked up once at start, and the weather manager is looked up each frame
 * until it exists.
 */
using UnityEngine;
using BitStrap;

public class ParameterPerHour : MonoBehaviour
{
    [ReadOnly]
    public Material material;

    [ReadOnly]
    public GameController gameController;
    [ReadOnly]
    public WeatherLevelManager weatherLevelManager;

    public bool updateEmission;

    public AnimationCurve curve = AnimationCurve.EaseInOut(0f, 0f, 24f, 1f);       // y
    public AnimationCurve heightCurve = AnimationCurve.EaseInOut(0f, 1f, 5f, 0f);       // y

    void Start()
    {
        gameController = GameController.Instance;

        if (gameController)
        {
            weatherLevelManager = gameController.weatherLevelManager;
        }
            

        if(GetComponent<MeshRenderer>())
            material = GetComponent<MeshRenderer>().material;
    }

    void Update()
    {
        if (gameController && weatherLevelManager == null)
            weatherLevelManager = gameController.weatherLevelManager;

        // With the default curves, hour 12 gives 0.5 and height 0 gives 1, so emission is 0.5; at
        // height 5 or above, emission falls to 0.
        if (gameController && weatherLevelManager != null && updateEmission)
            material.SetFloat("_DetailEmissiveness", curve.Evaluate((float)weatherLevelManager.GetHour()) 
                * heightCurve.Evaluate( gameController.fishingPlayer.transform.position.y ));
    }
}
