/*
 * Tracks one tournament entrant's catches and works out its score. Offline,
 * TournamentManager.MakeUpdate ticks AI entrants, which roll a catch after a random delay that
 * depends on their level. The human entrant reports real fish through CatchFish. Both paths add to
 * fishList and call TournamentManager.PlayerCatchFish, which re-ranks the players. A score is
 * computed from fishList according to the goal type, except for remote multiplayer entries, whose
 * score is the last value passed to SetScore.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TournamentPlayer : MonoBehaviour{
    [HideInInspector]
    public TournamentManager tournamentManager;

    public bool isLocalPlayer = false;

    public bool isAi = true;
	public int playerId = 1;
	public string playerName = "Tournament Player";
			
	public int aiLevel = 5;
	public float catchTime = 10f;
	public float catchTimeDiff = 0.25f;
	private float nextCatchTime = 0f;

    /// <summary>
    /// Base catch interval in seconds for each level. Initialize indexes this array by aiLevel, so
    /// aiLevel must stay within 0 to 9.
    /// </summary>
    public float[] aiLevels = new float[10];

    public float currentMultiScore = 0;

    public int sortedPosition = 0;

    public List<TournamentManager.TournamentFish> fishList = new List<TournamentManager.TournamentFish>();

	public void Initialize(){
		tournamentManager = GameController.Instance.tournamentManager;
        
		// Also runs for human players, whose interval goes unused because MakeUpdate returns early
		// for them.
		catchTime = aiLevels[aiLevel];
		
		if(isAi == true){
			SetNextCatchTime();
		}
	}
	
	public void MakeUpdate(){
		if(isAi == false){
			return;
		}
		
		nextCatchTime -= Time.deltaTime;
		
		if(nextCatchTime <= 0f)
		{
			CatchRandomFish();
			SetNextCatchTime();
		}
	}

	public void SetNextCatchTime(){
		// A uniform value within catchTimeDiff of catchTime, as a fraction: 10 seconds with 0.25
		// gives 7.5 to 12.5 seconds.
		nextCatchTime = UnityEngine.Random.Range(catchTime - (catchTime * catchTimeDiff), catchTime + (catchTime * catchTimeDiff));
	}

	public void CatchRandomFish()
	{
		if(tournamentManager.tournamentActive == false || tournamentManager.tournamentStarted == false)
			return;

		// Integer Random.Range excludes the upper bound, so the index is always valid, but
		// tournamentSpecies must not be empty.
		TournamentManager.TournamentFish randomFish = tournamentManager.tournamentSpecies[UnityEngine.Random.Range(0, tournamentManager.tournamentSpecies.Count)];

		TournamentManager.TournamentFish tournamentFish = new TournamentManager.TournamentFish();
		tournamentFish.species = randomFish.species;
		tournamentFish.weight = UnityEngine.Random.Range(randomFish.weightMinMax.x, randomFish.weightMinMax.y);
		// Level bonus scaled by the template weight: aiLevel 7 with weight 1 adds 0.02, and
		// aiLevel 0 subtracts 0.05.
		tournamentFish.weight += (aiLevel - 5) * (randomFish.weight * 0.01f);
		
		fishList.Add(tournamentFish);
		tournamentManager.PlayerCatchFish(playerId, tournamentFish);
	}
	
	public void CatchFish(Fish fish){
		if(tournamentManager.tournamentActive == false || tournamentManager.tournamentStarted == false){
			return;
		}
		
		TournamentManager.TournamentFish tournamentFish = TournamentManager.FishToTournamentFish(fish);
		
		fishList.Add(tournamentFish);
		
		tournamentManager.PlayerCatchFish(playerId, tournamentFish);
	}
	
	public float GetScore(){
        // Offline, or for the local player's own entry, the score comes from fishList. Remote
        // entries use currentMultiScore.
        if (!tournamentManager.gameController.isMultiplayer || this == tournamentManager.gameController.fishingPlayer.tournamentPlayer)
        {
            TournamentManager.TournamentDefinition.GoalType goalType = tournamentManager.tournamentDefinition.goalType;
            float score = 0;
            if (goalType == TournamentManager.TournamentDefinition.GoalType.AMOUNT)
            {
                score = GetFishAmount();
            }
            else if (goalType == TournamentManager.TournamentDefinition.GoalType.WEIGHT_SUM)
            {
                score = GetFishWeight();
            }
            else if (goalType == TournamentManager.TournamentDefinition.GoalType.WEIGHT_MAX)
            {
                score = GetMaxFishWeight();
            }
            // Goal type COUNT matches no branch and scores 0.
            return score;
        }
        else
        {
            return currentMultiScore;
        }
    }

	/// <summary>
	/// goalType is not read; newScore is stored unchanged.
	/// </summary>
	public void SetScore(TournamentManager.TournamentDefinition.GoalType goalType, float newScore)
	{
		currentMultiScore = newScore;
	}

	public int GetFishAmount(){
		return fishList.Count;
	}
	
	public float GetFishWeight(){
		float fishWeight = 0f;
		for(int i = 0;i < fishList.Count;i++){
			fishWeight += fishList[i].weight;
		}
		return fishWeight;
	}
	
	public float GetMaxFishWeight()
	{
		TournamentManager.TournamentFish maxFish = null;
		for(int i = 0;i < fishList.Count;i++){
			// The strict comparison keeps the first of several equal weights. An empty list
			// returns 0.
			if(maxFish == null){
				maxFish = fishList[i];
			}else{
				if(fishList[i].weight > maxFish.weight){
					maxFish = fishList[i];
				}
			}			
		}
		if(maxFish != null){
			return maxFish.weight;		
		}else{
			return 0f;
		}				
	}
}
