using UnityEngine;
using System.Collections.Generic;

public class JunkManager : MonoBehaviour
{
	public Junk.JunkType forceJunkType = Junk.JunkType.COUNT;
    public bool drawJunk = false;

	public List<Junk> junkNeutral = new List<Junk>();
	public List<Junk> junkGood = new List<Junk>();
	public List<Junk> junkBad = new List<Junk>();
    public List<Junk> junkHookMaterial = new List<Junk>();      // junk that consists of material

	public float drawJunkChance = 1f;
    public float drawHookMaterialChance = 0.4f;

    public Vector2 timerRange = new Vector2( 10f, 20f );
	public float timer = 0f;

    public float drunkLuckFactor = 0.4f;

    public Junk testJunk;

	[HideInInspector]
	public FishingPlayer fishingPlayer;

	public void Awake()
	{
		ResetJunk();
	}

	public void MakeUpdate()
    {
        if (!drawJunk)
            return;

        // - is the reel is too high for junk (fish cannot escape)
        if ((!fishingPlayer.gameController.iceLevel && ( fishingPlayer.currentHands.fishingRod.GetBaitDistance() < 5f ||
            fishingPlayer.currentHands.bait.transform.position.y > - 1f))
            ||
            (fishingPlayer.gameController.iceLevel && fishingPlayer.currentHands.fishingRod.GetBaitDistance() < 1f ))
        {
            return;
        }

		// test
		if(fishingPlayer.fish)
			drawJunk = false;		// do not catch junk if the fish is right now there

		timer -= Time.deltaTime;

        // catch junk when we start to stop reeling in
        if (timer <= 0f 
            && UtilitiesInput.isReelingIn
            && !fishingPlayer.underwaterCamera.isTurnedOn)
        {
            // At most one junk per check, because drawJunk is cleared right after.
            DrawJunk();
            drawJunk = false;
        }
    }

	public void DrawJunk()
	{
		// random number from 0 to 1
		float numberRandom = Random.Range( 0f, 1f );
        // Luck is only used to push numberRandom past the good and neutral bands when the good and
        // bad lists are both empty.
        float luck = GetCurrentLuck();

        Debug.Log("GetCurrentLuck " + luck);

        // - no junk good and bad - only neutral
		if(junkGood.Count == 0 && junkBad.Count == 0)
        {
            // With luck at 0.33 this gives 0.34, which lands in the neutral band.
            numberRandom = Mathf.Clamp(luck + 0.01f, 0.33f, 0.65f);      // force draw neutral
        }


        Junk addJunkReference = null;                      // the returning

        // - test
		if(testJunk)
		{
			addJunkReference = testJunk;
		}

		// if no force type - then randomly heck all 3 types - divide them equally 
		else
		if(forceJunkType == Junk.JunkType.COUNT)
        {

            // check if we have hook material
            if (Random.Range(0f, 1f) < drawHookMaterialChance)
            {
                // Every branch indexes its list directly, so the chosen list must not be empty.
                addJunkReference = junkHookMaterial[ Random.Range(0, junkHookMaterial.Count) ];
            }
            // otherwise - draw good
            else if (numberRandom < 0.33f)
            {
                addJunkReference = junkGood[Random.Range(0, junkGood.Count)];
            }
            // draw neutral
            else if (numberRandom < 0.66f)
            {
                addJunkReference = junkNeutral[Random.Range(0, junkNeutral.Count)];
            }
            // draw bad
            else
            {
                addJunkReference = junkBad[Random.Range(0, junkBad.Count)];
            }
		}
		else
        // else - use forced junk type
        if (forceJunkType == Junk.JunkType.GOOD)
        {
            addJunkReference = junkGood[Random.Range(0, junkGood.Count)];
        }
        else
        if (forceJunkType == Junk.JunkType.NEUTRAL)
        {
            addJunkReference = junkNeutral[Random.Range(0, junkNeutral.Count)];
        }
        else
        if (forceJunkType == Junk.JunkType.BAD)
        {
            addJunkReference = junkBad[Random.Range(0, junkBad.Count)];
        }
        else
        if (forceJunkType == Junk.JunkType.HOOK_MATERIAL)
        {
            addJunkReference = junkHookMaterial[Random.Range(0, junkHookMaterial.Count)];
        }


        // can trigger the junk here
        Junk addJunk = Instantiate(addJunkReference);

        // set the layer
        Utilities.SetLayerRecursively(addJunk.gameObject, "Float");

        // The player takes over the instance created here.
        fishingPlayer.OnCatchJunk(addJunk);

        Debug.Log("DrawJunk " + numberRandom + " " + addJunkReference.junkName);
    }

    public void CheckJunkChance()
    {
        if (TutorialManager.Instance.helpDontCatchAnything)
        {
            drawJunk = false;
            return;
        }

        float draw = Random.Range(0f, 1f);

        // - the balancing requires the junk to be more less often
        drawJunk = draw > ( 1f - drawJunkChance);

        if ( drawJunk )
            timer = Random.Range(timerRange.x, timerRange.y);
    }

	public void ResetJunk()
	{
        drawJunk = false;
	}

    // drunkness affects the luck
    public float GetCurrentLuck()
    {
        float addLuck = GlobalSettings.Instance ? (float) GlobalSettings.Instance.playerSettings.playersLuck : 0.33f;

        // Drunkenness raises luck; at a drunk level of 1 with factor 0.4, base 0.33 becomes 0.73.
        addLuck += fishingPlayer.drunkLevel * drunkLuckFactor;

        return Mathf.Clamp01( addLuck );
    }
	
}
