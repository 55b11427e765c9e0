using UnityEngine;
using BitStrap;

/// <summary>
/// Reads the retrieve from the reel, rod and boat events (slow or medium moves, jerks) and names
/// the luring method it makes, with a level that grows while the method is kept up.
/// </summary>
public class SpinningMethodController : MonoBehaviour
{
    // Fish.spinningMethodFactor is indexed by these values.
    public enum SpinningMethod
    {
        NONE = 0,
        STEADY_SLOW,
        STEADY_FAST,
        STOP_AND_GO,
        JERKING
    }

    public enum SpinningState
    {
        MOVE_SLOW = 0,
        MOVE_MEDIUM,
        JERK
    }

    // Older events fade out over this many seconds.
    public float stateMemory = 3f;
    // A move after a gap this long counts as a stop.
    public float pauseTime = 0.5f;
    // Seconds of moving the bait before any method is named.
    public float minMoveTime = 0.5f;
    // Seconds the same method must last for levels 2 and 3.
    public Vector2 levelTimes = new Vector2(4f, 10f);

    [HideInInspector]
    public Bait bait;
    [HideInInspector]
    public FishingFloat fishingFloat;
    [HideInInspector]
    public FishingHands fishingHands;

    [ReadOnly]
    public SpinningMethod currentSpinningMethod = SpinningMethod.NONE;
    [ReadOnly]
    public int currentSpinningLevel = 0;

    float slowTime;
    float mediumTime;
    float jerks;
    float stops;
    float lastMoveTime = -1f;
    float lastJerkTime = -1f;
    float methodTime;

    public static string GetSpinningMethodName(SpinningMethod spinningMethod)
    {
        return Utilities.GetTranslation("SPINNING_METHOD/" + spinningMethod.ToString());
    }

    public void SpinningStateEvent(SpinningState state)
    {
        if (state == SpinningState.JERK)
        {
            // A held jerk reports every frame; it counts once per short burst.
            if (Time.time - lastJerkTime > 0.2f)
            {
                jerks += 1f;
            }
            lastJerkTime = Time.time;
            return;
        }

        if (lastMoveTime >= 0f && Time.time - lastMoveTime > pauseTime)
        {
            stops += 1f;
        }
        lastMoveTime = Time.time;

        if (state == SpinningState.MOVE_SLOW)
        {
            slowTime += Time.deltaTime;
        }
        else
        {
            mediumTime += Time.deltaTime;
        }
    }

    void Update()
    {
        if (Time.timeScale == 0)
        {
            return;
        }

        float fade = Mathf.Exp(-Time.deltaTime / stateMemory);
        slowTime *= fade;
        mediumTime *= fade;
        jerks *= fade;
        stops *= fade;

        SpinningMethod method = GetMethod();
        methodTime = method == currentSpinningMethod ? methodTime + Time.deltaTime : 0f;
        int level = method == SpinningMethod.NONE ? 0 : (methodTime >= levelTimes.y ? 3 : (methodTime >= levelTimes.x ? 2 : 1));

        if (method != currentSpinningMethod || level != currentSpinningLevel)
        {
            currentSpinningMethod = method;
            currentSpinningLevel = level;
            if (IsCurrentHands() && HUDManager.Instance && HUDManager.Instance.hudFishing)
            {
                HUDManager.Instance.hudFishing.UpdateSpinningMethod(currentSpinningMethod, currentSpinningLevel);
            }
        }
    }

    // Only a free bait on the water, with nothing on it, is being lured with.
    SpinningMethod GetMethod()
    {
        if (!bait || !bait.isOnWater || bait.fish || fishingFloat)
        {
            ResetEvents();
            return SpinningMethod.NONE;
        }
        if (slowTime + mediumTime < minMoveTime && jerks < 1f)
        {
            return SpinningMethod.NONE;
        }
        if (jerks >= 2f)
        {
            return SpinningMethod.JERKING;
        }
        if (stops >= 2f)
        {
            return SpinningMethod.STOP_AND_GO;
        }
        return mediumTime > slowTime ? SpinningMethod.STEADY_FAST : SpinningMethod.STEADY_SLOW;
    }

    void ResetEvents()
    {
        slowTime = mediumTime = jerks = stops = 0f;
        lastMoveTime = -1f;
    }

    bool IsCurrentHands()
    {
        return fishingHands && fishingHands.fishingPlayer && fishingHands.fishingPlayer.currentHands == fishingHands;
    }
}
