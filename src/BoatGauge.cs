/*
 * Animates a dashboard needle. SetValue stores a 0-to-1 target, and every frame Update moves
 * currentValue toward it at speed when rising or speedDown when falling. The pointer is then
 * rotated about pointerVector by that fraction of the pointerMinMax range. Initialize centres
 * direction gauges at 0.5, zeroes speed gauges and gives fuel gauges a random low or high level.
 */
using UnityEngine;

public class BoatGauge : MonoBehaviour {
    public enum GaugeType {
        SPEED,
        FUEL,
        DIRECTION
    }
    public GaugeType gaugeType;
    public Transform pointer;

    [BitStrap.ReadOnly]
    public float currentValue;
    public float targetValue;

    public Vector3 pointerVector = new Vector3(0, 1, 0);
    public Vector2 pointerMinMax = new Vector2(0, 180);
    public float speed = 10f;
    public float speedDown = 10f;

    void Start() {
        Initialize();
    }

    [BitStrap.Button]
    public void Initialize() {
        if(gaugeType == GaugeType.DIRECTION) {
            currentValue = targetValue = 0.5f;
        } else if(gaugeType == GaugeType.FUEL) {
            if(UnityEngine.Random.Range(0f, 1f) < 0.5f) {
                currentValue = targetValue = UnityEngine.Random.Range(0.2f, 0.4f);
            } else {
                currentValue = targetValue = UnityEngine.Random.Range(0.6f, 0.95f);
            }
            
        } else if (gaugeType == GaugeType.SPEED) {
            currentValue = targetValue = 0f;
        }
    }

    void Update() {
        currentValue = Mathf.MoveTowards(currentValue, targetValue, (targetValue>currentValue? speed: speedDown) * Time.deltaTime);
        // For example, 0.5 with the default 0..180 range and axis (0,1,0) gives 90 degrees around
        // local Y.
        pointer.localEulerAngles = pointerVector * Mathf.Lerp(pointerMinMax.x, pointerMinMax.y, currentValue);
    }

    public void SetValue(float value) {
        targetValue = value;
    }
}
