/*
 * Advances a weather system's hour on a timer: a coroutine started in Start adds one to startTime
 * every changeTimeSpeed seconds and wraps 23 back to 0, using the component that Awake fetched
 * from the same GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UniStormTest : MonoBehaviour
{

    UniStormWeatherSystem_C uniStormSystem;

    public float changeTimeSpeed = 1f;

    // Use this for initialization

    void Awake()
    {
        uniStormSystem = gameObject.GetComponent<UniStormWeatherSystem_C>();
    }

    void Start()
    {
        StartCoroutine(ChangeTime());
    }

    // Update is called once per frame

    void Update()
    {

    }

    public IEnumerator ChangeTime()
    {
        while (true)
        {
            // The delay is read on every pass, so changing changeTimeSpeed at runtime affects the
            // next wait.
            yield return new WaitForSeconds(changeTimeSpeed);
            if (uniStormSystem.startTime == 23)
            {
                uniStormSystem.startTime = 0;
            }
            else
            {
                uniStormSystem.startTime++;
            }
        }
    }
}
