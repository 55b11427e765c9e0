/*
 * Holds time-of-day and weather values as public fields that other code reads, with a setter for
 * each. GenerateRandomWeather fills them with random values and keeps the hour when the level is a
 * tournament.
 */
using UnityEngine;

public class WeatherSettings : MonoBehaviour {

	public float dayLength = 60f;

	[Space(10)]
	public float hour = 12f;
	public float temperature = 22f;

	public float pressure = 0f;
    public float clouds = 0f;
    public float fog = 0f;
	public int precipitation = 0;
	public bool isWinter;
	[Space(10)]
	public bool staticWeather = true;

	public bool randomTest;
    public float windStrength = 0f;
    public float windDirection = 0f;

	public float randomTestDay = 0.9f;
	public float randomTestNight = 0.66f;

	void Start () 
	{
		
	}

    public void SetHour(float value)
    {
        hour = value;
    }

    public void SetTemperature(float value)
    {
        temperature = value;
    }

    public void SetPressure(float value)
    {
        pressure = value;
    }

    public void SetWindStrength(float value)
    {
        windStrength = value;
    }

    public void SetWindDirection(float value)
    {
        windDirection = value;
    }

    public void SetClouds(float value)
    {
        clouds = value;
    }

    public void SetFog(float value)
    {
        fog = value;
    }

    public void SetPrecipitation(int value)
    {
        precipitation = value;
    }

    public void SetWinter(bool value)
    {
        isWinter = value;
    }

    public void SetStaticWeather(bool value)
    {
        staticWeather = value;
    }

    public void SetRandomTest(bool value)
    {
        randomTest = value;
    }

    public void GenerateRandomWeather()
    {
        if (!GlobalSettings.Instance.levelsManager.isTournament)
        {
            // Tournament levels keep their current hour; all others start at 7.
            SetHour(7f);
        }

        // Integer Random.Range excludes its maximum, so temperature is 0, 1 or 2 and pressure 1000
        // to 1049.
        SetTemperature(Random.Range(0, 3));
        SetPressure(Random.Range(1000, 1050));
        SetWindStrength(Random.Range(0f, 1f));
        SetWindDirection(Random.Range(0f, 359f));
        // Precipitation is 1 about 15% of the time and 0 otherwise.
        SetPrecipitation(Random.value < 0.15f ? 1 : 0);
        SetFog(Random.Range(0f, 1f));
        if (precipitation == 0)
        {
            SetClouds(Random.Range(0,4));
        }
        else
        {
            SetClouds(3);
        }
        SetClouds(Random.Range(0f, 1f));
    }
}
