using UnityEngine;

// Time of day and weather of the level, on the GameController object. The time is the sky's
// TIME_of_DAY (GameController.ChangeHour moves it); the weather values come from WeatherSettings
// when the level starts (or from the tournament host) and are read by the fish and the HUD.
public class WeatherLevelManager : MonoBehaviour
{
    [HideInInspector]
    public GameController gameController;

    [Header("Weather")]
    public int temperatureType = 1;
    public int pressure = 1000;
    public float precipitation = 0f;
    public float windStrength = 0f;
    public float cloudiness = 0f;

    [Header("Time")]
    public float hour = 12f;
    public float timeScale = 0f;
    public float fastTimeScale = 60f;

    private int lastHour = -1;

    //---------------------------------------------------------------------------------------------
    #region Time

    public float GetFullTime()
    {
        if (gameController && gameController.azureSkyController)
        {
            return gameController.azureSkyController.TIME_of_DAY;
        }
        return hour;
    }

    public int GetHour()
    {
        return Mathf.FloorToInt(GetFullTime()) % 24;
    }

    public int GetMinutes()
    {
        float time = GetFullTime();
        return Mathf.FloorToInt((time - Mathf.Floor(time)) * 60f) % 60;
    }

    public void SetHour(float value)
    {
        hour = Mathf.Repeat(value, 24f);
        if (gameController && gameController.azureSkyController)
        {
            gameController.azureSkyController.TIME_of_DAY = hour;
        }
    }

    // The cheat key: the day runs fast, or back at the speed WeatherSettings gives.
    public void ChangeTimeScale()
    {
        timeScale = timeScale < fastTimeScale ? fastTimeScale : GetSettingsTimeScale();
    }

    private float GetSettingsTimeScale()
    {
        WeatherSettings weatherSettings = GetWeatherSettings();
        return (weatherSettings == null || weatherSettings.staticWeather) ? 0f : 1f;
    }

    // Called every frame by GameController: the day goes on (dayLength minutes a day) unless the
    // weather is static; a new hour is passed on like a changed weather.
    public void UpdateHourWeather()
    {
        WeatherSettings weatherSettings = GetWeatherSettings();
        if (timeScale > 0f && weatherSettings != null && weatherSettings.dayLength > 0f)
        {
            SetHour(GetFullTime() + Time.deltaTime * timeScale * 24f / (weatherSettings.dayLength * 60f));
        }

        int currentHour = GetHour();
        if (lastHour != currentHour)
        {
            bool first = lastHour == -1;
            lastHour = currentHour;
            if (!first)
            {
                ChangeWeather(false);
            }
        }
    }

    #endregion

    //---------------------------------------------------------------------------------------------
    #region Weather

    public float GetCloudiness()
    {
        return cloudiness;
    }

    public void SetCloudiness(float value)
    {
        cloudiness = value;
    }

    public float GetPercipitation()
    {
        return precipitation;
    }

    public void SetPrecipitation(float value)
    {
        precipitation = value;
        RefreshRain();
    }

    public float GetWindSpeed()
    {
        return windStrength;
    }

    public void SetWindStrength(float value)
    {
        windStrength = value;
    }

    public int GetPressure()
    {
        return pressure;
    }

    // init: take the values from WeatherSettings (the level start); otherwise they were set before
    // the call (the tournament host's weather).
    public void UpdateWeather(bool init)
    {
        WeatherSettings weatherSettings = GetWeatherSettings();
        if (init && weatherSettings != null)
        {
            SetHour(weatherSettings.hour);
            temperatureType = Mathf.RoundToInt(weatherSettings.temperature);
            pressure = Mathf.RoundToInt(weatherSettings.pressure);
            cloudiness = weatherSettings.clouds;
            precipitation = weatherSettings.precipitation;
            windStrength = weatherSettings.windStrength;
            timeScale = GetSettingsTimeScale();
        }
        lastHour = GetHour();
        ChangeWeather(init);
    }

    // Shows the weather and, on the tournament host, sends it to the other players.
    public void ChangeWeather(bool instant)
    {
        RefreshRain();
        if (gameController && gameController.isMultiplayer && gameController.multiplayerManager)
        {
            gameController.multiplayerManager.UpdateWeather();
        }
    }

    private void RefreshRain()
    {
        if (gameController && gameController.fishingPlayer && gameController.fishingPlayer.rain)
        {
            gameController.fishingPlayer.rain.SetActive(precipitation > 0f);
        }
    }

    private WeatherSettings GetWeatherSettings()
    {
        if (gameController && gameController.weatherSettings)
        {
            return gameController.weatherSettings;
        }
        return GlobalSettings.Instance ? GlobalSettings.Instance.weatherSettings : null;
    }

    #endregion
}
