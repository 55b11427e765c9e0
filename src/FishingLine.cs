using UnityEngine;
using BitStrap;

/// <summary>
/// The line item and the state of the cast line: its length on the rope, slack and stretch
/// against the rod-to-bait distance, tension, strength and its look.
/// </summary>
public class FishingLine : MonoBehaviour
{
    public enum LineType
    {
        MONOFILAMENT = 0,
        BRAID,
        FLUORO,
        FLY,
        METAL_LEADER
    }

    public enum FlyLineType
    {
        FLOATING = 0,
        SINKING,
        SINK_TIP,
        DRY
    }

    // FLY and NEAR_COAST pay line out during a far or near cast; REEL_IN and REEL_OUT follow the
    // reel (or a fish taking line against the drag).
    public enum LineState
    {
        IDLE = 0,
        FLY,
        NEAR_COAST,
        REEL_IN,
        REEL_OUT
    }

    public LineType lineType = LineType.MONOFILAMENT;
    public FlyLineType flyLineType = FlyLineType.FLOATING;
    public float durability = 0.5f;
    public Vector2 thiknessMinMax = new Vector2(0.1f, 0.8f);
    public float thiknessDynamic = 0.15f;
    public float scareFactor = 0f;
    public float minLineLength = 0.3f;

    [Header("Look")]
    public Material lineMaterial;
    public Material lineMaterialOpaque;
    public Color lineColor = Color.white;
    public Color emissionColor = Color.black;
    public GameObject model;

    [Header("Tension")]
    public float tensionChangeSpeed = 2f;
    public float pumpTensionFallSpeed = 1f;

    [ReadOnly]
    public float weightDurability;
    [ReadOnly]
    public float thikness;

    [HideInInspector]
    public GameController gameController;
    [HideInInspector]
    public FishingRod fishingRod;
    [HideInInspector]
    public FishingReel fishingReel;
    [HideInInspector]
    public FishingHands fishingHands;
    [HideInInspector]
    public FishingLineController FLC;
    [HideInInspector]
    public PhysicsTools.Rope currentRope;
    [HideInInspector]
    public PhysicsTools.Rope floatRope;

    [ReadOnly]
    public LineState lineState = LineState.IDLE;
    [ReadOnly]
    public float currentThrowStrength01;
    [ReadOnly]
    public float currentTension;
    [ReadOnly]
    public float currentTryReelTension;
    [ReadOnly]
    public float pumpTension;
    [ReadOnly]
    public float stretchToDistance;
    [ReadOnly]
    public float looseLength;
    [ReadOnly]
    public float looseTensionFactorColliders = 1f;
    [ReadOnly]
    public bool isLoose;
    [ReadOnly]
    public bool isLooseCanReel;

    int lastReelFrame = -1;

    void Awake()
    {
        CalculateWeightDurability();
        UpdateThickness();
    }

    #region Strength
    //-----------------------------------------------------------------------------
    // Strength
    //-----------------------------------------------------------------------------
    // Durability 0..1 maps on a 1.5 power curve to 0..30 kg and 1..2 to 30..60 kg, rounded to
    // one decimal.
    public void CalculateWeightDurability()
    {
        if (durability <= 1f)
        {
            // Example: durability 0.5 gives 0.5^1.5 ≈ 0.354, × 30 ≈ 10.61, stored as 10.6 kg; 1.5
            // gives 30 + 10.61, stored as 40.6 kg.
            weightDurability = Mathf.Lerp(0f, 30f, Mathf.Pow(durability, 1.5f));
        }
        else
        {
            weightDurability = Mathf.Lerp(30f, 60f, Mathf.Pow(durability - 1f, 1.5f));
        }
        weightDurability = Mathf.RoundToInt(weightDurability * 10f) * 0.1f;
    }

    // Thickness in millimetres grows with durability inside the line's range.
    public void UpdateThickness()
    {
        // Durability 0..2 spans the whole range; durability 1 in a 0.1 to 0.8 range gives 0.45.
        // Lerp clamps, so values above 2 stay at the maximum.
        thikness = Mathf.Lerp(thiknessMinMax.x, thiknessMinMax.y, durability * 0.5f);
        thikness = Mathf.RoundToInt(thikness * 100f) * 0.01f;
    }
    #endregion

    #region Length
    //-----------------------------------------------------------------------------
    // Length
    //-----------------------------------------------------------------------------
    float GetLineLength()
    {
        return currentRope ? currentRope.getLengthColliders() : 0f;
    }

    public bool isMaxLength()
    {
        return fishingReel && GetLineLength() >= fishingReel.maxLineLength;
    }

    public bool CanReelIn()
    {
        // Strictly greater, so reeling in stops at minLineLength.
        return currentRope && GetLineLength() > minLineLength;
    }

    public bool CanReelOut()
    {
        return currentRope && !isMaxLength();
    }

    // Positive speed winds line in, negative lets it out, at the hands' reel rotation speed.
    public void ReelLine(float speed)
    {
        if (speed == 0f || !currentRope || !fishingHands)
        {
            return;
        }
        if ((speed > 0f && !CanReelIn()) || (speed < 0f && !CanReelOut()))
        {
            return;
        }
        float delta = speed * fishingHands.GetCurrentReelRotationSpeed() * Time.deltaTime;
        if (speed > 0f)
        {
            // Reeling in never goes below minLineLength; with 0.5 of line and a minimum of 0.3, at
            // most 0.2 is taken.
            delta = Mathf.Min(delta, GetLineLength() - minLineLength);
        }
        // A negative change shortens the rope, so a positive speed winds line in.
        currentRope.changeLength(-delta);
        lineState = speed > 0f ? LineState.REEL_IN : LineState.REEL_OUT;
        // Marks this frame as reeled, so LateUpdate keeps the reel state instead of setting IDLE.
        lastReelFrame = Time.frameCount;
    }

    // Takes in the slack beyond the margin, so the line is taut for the landing net.
    public void RemoveLineOverhead(float margin)
    {
        if (currentRope && looseLength > margin)
        {
            currentRope.changeLength(-(looseLength - margin));
            // The slack is lowered at once, so later reads in the same frame see it before
            // LateUpdate recomputes it.
            looseLength = margin;
        }
    }

    // During a fight the bait hangs no further than maxFloatDistFight under the float: a longer
    // line under the float is shortened, a shorter one kept.
    public void FixFloatDistance()
    {
        if (!floatRope || !fishingHands)
        {
            return;
        }
        float length = Mathf.Min(fishingHands.floatRopeDepth, fishingHands.maxFloatDistFight);
        if (floatRope.getLengthColliders() > length)
        {
            floatRope.setLength(length);
        }
    }

    void PayOut(float length)
    {
        if (fishingReel)
        {
            // Pay-out is capped by the reel and only ever lengthens the line.
            length = Mathf.Min(length, fishingReel.maxLineLength);
        }
        float delta = length - GetLineLength();
        if (delta > 0f)
        {
            currentRope.changeLength(delta);
        }
    }
    #endregion

    #region Update
    //-----------------------------------------------------------------------------
    // Update
    //-----------------------------------------------------------------------------
    void LateUpdate()
    {
        // While paused, every line value is left as it was.
        if (!fishingHands || !currentRope || !fishingRod || !fishingRod.ropeStartPosition || Time.timeScale == 0)
        {
            return;
        }
        if (!fishingHands.baitWasThrown || !fishingHands.throwObject)
        {
            // With no bait out, the state and every tension and slack value start over from zero.
            lineState = LineState.IDLE;
            stretchToDistance = looseLength = 0f;
            looseTensionFactorColliders = 1f;
            isLoose = isLooseCanReel = false;
            currentTension = currentTryReelTension = pumpTension = 0f;
            return;
        }

        float distance = Vector3.Distance(fishingRod.ropeStartPosition.position, fishingHands.throwObject.transform.position);
        float length = GetLineLength();
        // On an ice level the throw object counts as landed, so no line is paid out in flight.
        bool inFlight = !fishingHands.ThrowObjectOnWater() && !(gameController && gameController.iceLevel);
        FishingPlayer fishingPlayer = fishingHands.fishingPlayer;
        // The fish counts as hooked on this line only when it holds these hands' bait.
        bool fishOnLine = fishingPlayer && fishingPlayer.fish && fishingPlayer.fish.storedBait == fishingHands.bait;

        if (inFlight)
        {
            // The cast draws line off the spool while the throw object flies.
            lineState = fishingHands.isThrowingNear ? LineState.NEAR_COAST : LineState.FLY;
            // Without a FishingLineController the extra line is 0.2.
            float margin = FLC ? (fishingHands.isThrowingNear ? (fishingHands.fishingFloat ? FLC.ropeFlyNearMarginFloat : FLC.ropeFlyNearMargin) : FLC.ropeFlyIncMargin.x) : 0.2f;
            PayOut(distance + margin);
            length = GetLineLength();
        }
        else if (lastReelFrame != Time.frameCount)
        {
            // Only when ReelLine did not run this frame; a reel call keeps its REEL_IN or
            // REEL_OUT.
            lineState = LineState.IDLE;
            // A fish stronger than the drag takes line off the spool.
            if (fishOnLine && fishingPlayer.DragFishStrengthDiff < 0f && distance > length)
            {
                lineState = LineState.REEL_OUT;
                PayOut(distance + (FLC ? FLC.ropeFishIncMargin : 0.1f));
                length = GetLineLength();
            }
        }

        // Example: distance 12 on 10 of line gives stretch 2, slack 0, factor 0.83; distance 8
        // gives stretch 0, slack 2, factor 0.8.
        stretchToDistance = Mathf.Max(0f, distance - length);
        looseLength = Mathf.Max(0f, length - distance);
        looseTensionFactorColliders = length > 0f ? Mathf.Clamp01(distance / length) : 1f;
        isLoose = looseLength > (FLC ? FLC.fishingLineLooseThreshold : 1f);
        // Reeling slack uses a smaller margin than the loose threshold, so reeling can take in
        // slack before the line counts as loose.
        isLooseCanReel = looseLength > (FLC ? FLC.ropeFishIncMargin : 0.1f);

        // Tension follows the reel pull and the stretch, plus what pumping the rod adds.
        float stretchTension = FLC && FLC.ropeStretchInstantBreakThreshold > 0f ? stretchToDistance / FLC.ropeStretchInstantBreakThreshold : 0f;
        // Stretch equal to the break threshold alone gives full tension 1.
        float targetTension = Mathf.Clamp01(Mathf.Max(currentTryReelTension, stretchTension) + pumpTension);
        // A loose line eases the tension to 0 whatever pulls on it.
        currentTension = Mathf.MoveTowards(currentTension, isLoose ? 0f : targetTension, tensionChangeSpeed * Time.deltaTime);
        pumpTension = Mathf.MoveTowards(pumpTension, 0f, pumpTensionFallSpeed * Time.deltaTime);

        // Only a hooked fish breaks the line; stretch without one never does.
        if (fishOnLine && FLC && FLC.ropeStretchInstantBreakThreshold > 0f && stretchToDistance > FLC.ropeStretchInstantBreakThreshold)
        {
            fishingPlayer.LineBreak(Utilities.GetTranslation("HUD_MESSAGE/LINE_BROKE_TENSION"));
        }
    }
    #endregion

    #region Look
    //-----------------------------------------------------------------------------
    // Look
    //-----------------------------------------------------------------------------
    public void ResetMaterial()
    {
        if (lineMaterial)
        {
            lineMaterial.color = lineColor;
            lineMaterial.SetColor("_EmissionColor", emissionColor);
        }
        if (lineMaterialOpaque)
        {
            lineMaterialOpaque.color = lineColor;
            lineMaterialOpaque.SetColor("_EmissionColor", emissionColor);
        }
    }

    public void UpdateModelViewer()
    {
        if (!model)
        {
            return;
        }
        foreach (Renderer r in model.GetComponentsInChildren<Renderer>(true))
        {
            // Renderer.material gives each renderer its own copy, so the shared line materials are
            // not recoloured here.
            r.material.color = lineColor;
        }
    }
    #endregion
}
