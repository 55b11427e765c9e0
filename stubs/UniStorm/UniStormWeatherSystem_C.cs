// Stand-in for UniStorm's UniStormWeatherSystem_C: start hour and the game's controller reference held as values.
using UnityEngine;

public class UniStormWeatherSystem_C : MonoBehaviour
{
    public int startTime;
    public MonoBehaviour gameController;
}
