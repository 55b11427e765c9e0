/*
 * Runs a fishing tournament. Initialize takes the definition from GlobalSettings when one exists,
 * creates the player list (AI opponents offline, a single local entry online) and sets up the HUD.
 * MakeUpdate subtracts Time.deltaTime, so it expects one call per frame; it ticks AI players
 * offline and counts down the clock for timed matches. Every catch reaches PlayerCatchFish, which
 * re-ranks sortedPlayers, refreshes the HUD, sends the score online and ends the match once a goal
 * is met. Online, only the master client ends a match, and FinalSortPlayers installs a ranking
 * from a received table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BitStrap;

public class TournamentManager : MonoBehaviour {		
	
	[HideInInspector] 
	public HUDTournament hudTournament = null;

    [HideInInspector]
    public GameController gameController;

    /// <summary>
    /// Defaults to true, so MakeUpdate proceeds as soon as tournamentActive is set unless something
    /// clears this flag first.
    /// </summary>
    public bool tournamentStarted = true;
	public bool tournamentActive = false;
	/// <summary>
	/// Seconds remaining. Initialize overwrites it with duration times 60, so the 2400 default only
	/// applies before that call.
	/// </summary>
	public float currentTime = 2400f;
	
	public List<TournamentPlayer> players = new List<TournamentPlayer>();
	/// <summary>
	/// Ranked copy of players, highest score first. players keeps insertion order, and its entry 0
	/// is the local player.
	/// </summary>
	public List<TournamentPlayer> sortedPlayers = new List<TournamentPlayer>();
	
	public TournamentPlayer tournamentPlayerPrefab;

	public TournamentDefinition tournamentDefinition = new TournamentDefinition();
    public List<TournamentFish> tournamentSpecies = new List<TournamentFish>();

    /// <summary>
    /// Index of the local player within sortedPlayers, as set by SortPlayers.
    /// </summary>
    public int currentPlayerPosition = 0;

    /// <summary>
    /// Seconds until the master client next sends its clock through the multiplayer manager. It is
    /// reset to 15 after each send.
    /// </summary>
    public float networkTimeUpdateTimer = 15f;

    [Serializable]
	public class TournamentDefinition{
		public enum FinishCondition{ TIME, GOAL_FIRST, COUNT }
		public enum GoalType{ AMOUNT, WEIGHT_SUM, WEIGHT_MAX, COUNT }

		public FinishCondition finishCondition;
		public GoalType goalType;
		
		public int nrOfPlayers = 4;
		/// <summary>
		/// Minutes. Initialize multiplies this by 60, so 60 gives a 3600-second clock.
		/// </summary>
		public float duration = 60f;
		public float goalAmount = 10f;

		/// <summary>
		/// Returns localized text for TIME and GOAL_FIRST. Any other value, COUNT included, gives
		/// an empty string.
		/// </summary>
		public static string FinishConditionToString(FinishCondition enumValue){
			if(enumValue == FinishCondition.TIME){
				return Utilities.GetTranslation("GUI/TOURNAMENTS_TIME");
			}
			if(enumValue == FinishCondition.GOAL_FIRST){
				return Utilities.GetTranslation("GUI/TOURNAMENTS_GOAL");
			}
			return string.Empty;
		}
		
		/// <summary>
		/// AMOUNT, WEIGHT_SUM and WEIGHT_MAX are localized. COUNT gives an empty string.
		/// </summary>
		public static string GoalTypeToString(GoalType enumValue){
			if(enumValue == GoalType.AMOUNT){
				return Utilities.GetTranslation("GUI/TOURNAMENTS_FISH_AMOUNT");
			}
			if(enumValue == GoalType.WEIGHT_SUM){
				return Utilities.GetTranslation("GUI/TOURNAMENTS_WEIGHT_SUM");
			}
			if(enumValue == GoalType.WEIGHT_MAX){
				return Utilities.GetTranslation("GUI/TOURNAMENTS_WEIGHT_MAX");			
			}
			return string.Empty;		
		}
	}
			
	[Serializable]
	public class TournamentFish{
		/// <summary>
		/// CatchRandomFish uses entries of tournamentSpecies as templates: weightMinMax is the roll
		/// range and weight is the base of the level bonus.
		/// </summary>
		public Fish.Species species = Fish.Species.COUNT;
		public float weight = 1f;
		public Vector2 weightMinMax = new Vector2(4f,6f);
	}

	public void Awake(){

    }
		
	public void Initialize(){
        gameController = GameController.Instance;

        if(GlobalSettings.Instance){
			// The whole definition object is replaced, so the inspector values apply only when
			// GlobalSettings is absent.
			tournamentDefinition = GlobalSettings.Instance.tournamentDefinition;
		}
		
		currentTime = tournamentDefinition.duration * 60f;
		
		// Offline this creates nrOfPlayers entries. Online it creates only one, because remote
		// players arrive later through AddNetworkPlayer.
		for(int i = 0;i < (gameController.isMultiplayer ? 1 : tournamentDefinition.nrOfPlayers);i++){
			TournamentPlayer tournamentPlayer = Instantiate(tournamentPlayerPrefab);
			tournamentPlayer.transform.parent = transform;
			tournamentPlayer.isAi = true;
			tournamentPlayer.playerId = i;
			tournamentPlayer.playerName = "AI Player " + i;
			// Spreads AI levels over 0 to 9. With 4 players, i = 0, 1, 2, 3 gives 0, 2, 5, 7.
			// Because i < nrOfPlayers, the result stays below 10, which keeps it a valid index
			// into aiLevels.
			tournamentPlayer.aiLevel = Mathf.FloorToInt(((float)i / (float)tournamentDefinition.nrOfPlayers) * 10f);
						
			// Sorting is left to the single UpdateSortedPlayers call after the loop.
			AddPlayer(tournamentPlayer,false);
			
			tournamentPlayer.Initialize();
		}
		
		// Entry 0 goes to the fishing player. SortPlayers reads players[0] as the local player's
		// score.
		gameController.fishingPlayer.SetTournamentPlayer(players[0]);
		UpdateSortedPlayers();
		
		tournamentSpecies = gameController.GetAvailableSpecies();
		
		hudTournament = HUDManager.Instance.hudTournament;
		hudTournament.Initialize();
		hudTournament.UpdateTime(currentTime);
		hudTournament.UpdateGoal((int)tournamentDefinition.goalAmount);
		hudTournament.UpdatePlayerWidgets();
				
		// Set last, so MakeUpdate does nothing beyond the HUD start info until setup has finished.
		tournamentActive = true;
	}

	public void UpdateMultiplayerSettings(){
		hudTournament.UpdateMultiplayerSettings();
		hudTournament.UpdateTime(currentTime);
		hudTournament.UpdateGoal((int)tournamentDefinition.goalAmount);
		hudTournament.UpdatePlayerWidgets();
	}
				
	/// <summary>
	/// hudTournament is used before the active check, so Initialize must have run before the first
	/// call.
	/// </summary>
	public void MakeUpdate(){
		hudTournament.UpdateStartInfo();
		
		if(tournamentActive == false){
            return;
        }
		
		if(tournamentStarted == false){
            return;
        }
			
		// Only offline play ticks players here, and this is where AI opponents roll their catches.
		if(gameController.isMultiplayer == false)
			for(int i = 0;i < players.Count;i++)
				players[i].MakeUpdate();

		// Every client counts down locally. The master also sends its time every 15 seconds
		// through UpdateNetworkTime.
		if(tournamentDefinition.finishCondition == TournamentDefinition.FinishCondition.TIME && currentTime > 0f){
			UpdateNetworkTime();
			 
			currentTime -= Time.deltaTime;
			hudTournament.UpdateTime(currentTime);
			
			// Below 0.8 seconds the clock snaps to zero, so the match ends less than a second
			// early. The currentTime > 0 check above then stops further ticks.
			if(currentTime < 0.8f){
				currentTime = 0f;
				hudTournament.UpdateTime(currentTime);
				// Offline the match finishes here. Online only the master client finishes it;
				// other clients hold at zero.
				if(gameController.isMultiplayer == false || PhotonNetwork.isMasterClient == true){
					FinishTournament();
				}
			}
		}
	}

    void UpdateNetworkTime()
    {
        if (gameController.isMultiplayer == true && PhotonNetwork.isMasterClient == true)
        {
            networkTimeUpdateTimer -= Time.deltaTime;
            if (networkTimeUpdateTimer <= 0f)
            {
                networkTimeUpdateTimer = 15f;
                gameController.multiplayerManager.UpdateMyTime();
            }
        }
    }
    #region Players
    /// <summary>
    /// Passing sort as false lets a caller add several players and sort once. Unlike
    /// AddNetworkPlayer, this does not refresh the HUD widgets.
    /// </summary>
    public void AddPlayer(TournamentPlayer tournamentPlayer, bool sort = true){
        players.Add(tournamentPlayer);
        if (sort)
        {
            UpdateSortedPlayers();
        }
    }
	
	/// <summary>
	/// Remote players are created as non-AI with their Photon ID as playerId, which is how
	/// GetPlayer and FinalSortPlayers find them.
	/// </summary>
	public void AddNetworkPlayer(PhotonPlayer photonPlayer, bool sort = true){
		TournamentPlayer tournamentPlayer = Instantiate(tournamentPlayerPrefab);		
		tournamentPlayer.transform.parent = transform;
		tournamentPlayer.isAi = false;
		tournamentPlayer.playerId = photonPlayer.ID;
		tournamentPlayer.playerName = photonPlayer.name;
		tournamentPlayer.Initialize();
		
		players.Add(tournamentPlayer);
		
		if(sort == true){			
			UpdateSortedPlayers();
		}
		hudTournament.UpdatePlayerWidgets();
	}

	/// <summary>
	/// Linear search that returns the first match, or null for an unknown ID.
	/// </summary>
	public TournamentPlayer GetPlayer(int playerId)
	{
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].playerId == playerId)
            {
                return players[i];
            }
        }
		return null;		
	}
	
	public TournamentPlayer GetMyPlayer(){
		return gameController.fishingPlayer.tournamentPlayer;
	}

	/// <summary>
	/// Keeps only the player returned by GetMyPlayer, then rebuilds the ranking and the widgets.
	/// </summary>
	public void RemoveAllPlayers(bool alsoMe)
	{
        players.Clear();
        sortedPlayers.Clear();

		players.Add(GetMyPlayer());

		UpdateSortedPlayers();
        hudTournament.UpdatePlayerWidgets();
	}

	/// <summary>
	/// An unknown ID removes nothing, but the ranking and HUD are still refreshed.
	/// </summary>
	public void RemovePlayer(int playerId)
	{
		int index = -1;
		for(int i = 0;i < players.Count;i++){
			if(players[i].playerId == playerId){
				index= i;
				break;
			}
		}
		if(index != -1 && players.Count > index){			
			players.RemoveAt(index);
		}
		
		UpdateSortedPlayers();
        hudTournament.UpdatePlayerWidgets();
    }
    #endregion

    #region sorting
    /// <summary>
    /// Call this after membership changes, because SortPlayers only reorders what sortedPlayers
    /// already holds.
    /// </summary>
    public void UpdateSortedPlayers()
    {
        sortedPlayers.Clear();
        sortedPlayers.AddRange(players);
        SortPlayers();
    }

    /// <summary>
    /// Requires players to be non-empty, since players[0] is read below.
    /// </summary>
    public void SortPlayers()
    {
        // Sorts by score, highest first. List.Sort is not stable, so equal scores can come out in
        // any order; the tie handling below corrects this for the local player.
        sortedPlayers.Sort(delegate (TournamentPlayer p1, TournamentPlayer p2)
        {
            return p2.GetScore().CompareTo(p1.GetScore());
        });

        // Competition ranking: tied players share the position of the first of them, so scores 10,
        // 7, 7, 3 give positions 1, 2, 2, 4. Starting scoreValue at -1 makes the first player open
        // a new position.
        int currentPosition = 0;
        float scoreValue = -1;
        for (int i = 0; i < sortedPlayers.Count; i++)
        {
            if (sortedPlayers[i].GetScore() != scoreValue)
            {
                currentPosition = i + 1;
                scoreValue = sortedPlayers[i].GetScore();
            }
            sortedPlayers[i].sortedPosition = currentPosition;
        }

        //we need to make sure that the player stays on the same place if score is the same on the local machine

        float scoreValueSelfie = players[0].GetScore(); //self player is always the first on the list

        //dummy value that chamges if at least one player on the list has the score equal to local player
        int positionValueSelfie = -1;
        //if we are not on first position but the top rank is the same value that we, then we force selfie drawing on top of rank reset
        for (int i = 0; i < sortedPlayers.Count; i++)
        {
            if (sortedPlayers[i].GetScore() == scoreValueSelfie && positionValueSelfie == -1)
            {
                positionValueSelfie = i; //position of the first player with same score
            }

            if (sortedPlayers[i].isLocalPlayer == true)
            {
                currentPlayerPosition = i; //real current player position
                break; //we found it so we break
            }
        }

        // Example, with the local player at players[0]: sorted A(10), B(7), local(7) gives
        // positionValueSelfie 1 and currentPlayerPosition 2. The swap yields A, local, B, and both
        // swapped entries keep the same sortedPosition.
        if (positionValueSelfie != -1 && currentPlayerPosition != positionValueSelfie)
        {
            TournamentPlayer tmp = sortedPlayers[positionValueSelfie];
            sortedPlayers[positionValueSelfie] = sortedPlayers[currentPlayerPosition];
            sortedPlayers[currentPlayerPosition] = tmp;
            currentPlayerPosition = positionValueSelfie;
        }
    }

	/// <summary>
	/// sendTable is a flat list of player ID and score pairs: {3, 12, 7, 9} sets player 3 to 12 and
	/// player 7 to 9, in that order. The table order becomes the ranking as given. Unknown IDs are
	/// skipped and sortedPosition is not recomputed.
	/// </summary>
	public void FinalSortPlayers(float[] sendTable)
	{
		sortedPlayers.Clear();
		for( int i = 0;i < sendTable.Length;i+=2){
			TournamentPlayer tournamentPlayer = GetPlayer((int)sendTable[i]);
			if(tournamentPlayer){
				tournamentPlayer.SetScore(tournamentDefinition.goalType, sendTable[i + 1]);
				sortedPlayers.Add(tournamentPlayer);
			}
		}
	}
    #endregion

    /// <summary>
    /// Stores species, weight and weight range in a separate TournamentFish, which becomes the
    /// tournament's record of the catch.
    /// </summary>
    public static TournamentFish FishToTournamentFish(Fish fish){
		TournamentFish tournamentFish = new TournamentFish();
		tournamentFish.species = fish.species;
		tournamentFish.weight = fish.Weight;
		tournamentFish.weightMinMax = fish.WeightMinMax;
		return tournamentFish;
	}
	
	/// <summary>
	/// playerId is used only for the log. Both callers in TournamentPlayer add the fish to fishList
	/// before calling. SortPlayers reorders the existing sortedPlayers without rebuilding it.
	/// </summary>
	public void PlayerCatchFish(int playerId, TournamentFish fish)
	{
		Debug.Log("Tournament Catch Fish: " + ((GetPlayer(playerId)) ? GetPlayer(playerId).playerName : "null") + " " + fish.species.ToString() + " " + fish.weight);
		
		SortPlayers();
        
        hudTournament.UpdatePlayerWidgets();        

		if (gameController.isMultiplayer)
        {
            gameController.multiplayerManager.UpdateMyScore();
        }

        // Checked after the score is sent, so the final catch goes out before the match ends.
        if (CheckFinishCondition())
        {
            FinishTournament();
        }
	}
	
	/// <summary>
	/// In multiplayer only the master client decides when goals are met; a local match decides
	/// itself. Every goal type compares the score against goalAmount. Any goal type without its
	/// own branch, or the TIME condition, never ends the match here.
	/// </summary>
	public bool CheckFinishCondition(){
        if (gameController.isMultiplayer && !PhotonNetwork.isMasterClient)
        {
            return false;
        }
        if (tournamentDefinition.finishCondition == TournamentDefinition.FinishCondition.TIME)
        {
            return false;
        }
        if (tournamentDefinition.goalType == TournamentDefinition.GoalType.AMOUNT)
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].GetScore() >= tournamentDefinition.goalAmount)
                {
                    return true;   
                }
            }
        }
        else if (tournamentDefinition.goalType == TournamentDefinition.GoalType.WEIGHT_SUM)
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].GetScore() >= tournamentDefinition.goalAmount)
                {
                    return true;                    
                }
            }
        }
        else if (tournamentDefinition.goalType == TournamentDefinition.GoalType.WEIGHT_MAX)
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].GetScore() >= tournamentDefinition.goalAmount)
                {
                    return true;
                }
            }
        }
        return false;
	}

	public void StartTournament(){
		tournamentStarted = true;
		hudTournament.UpdatePlayerWidgets();
	}

	public void FinishTournament(){
		Debug.Log("Tournament Finished");
        // Clearing this flag stops MakeUpdate and makes TournamentPlayer ignore further catches.
        tournamentActive = false;
        // The master client shows the finish screen after a 4-second delay; other clients show it
        // at once.
        if (PhotonNetwork.isMasterClient)
        {
            LeanTween.delayedCall(4, ShowFinishScreen);
        }
        else
        {
            ShowFinishScreen();
        }

		if(gameController.isMultiplayer)
        {
			gameController.multiplayerManager.FinishTournament();
		}
	}

    void ShowFinishScreen()
    {
        gameController.hudManager.ShowTournamentFinishScreen(true);
        hudTournament.UpdateFinishWidgets();
    }
}
