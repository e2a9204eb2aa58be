/*
 * Runs the game loop. Battles alternate player and enemy turns, a win or a loss hands control to
 * the ritual, and RitualDone starts the next battle. Enemies come from the regions list, indexed
 * by the Regions enum. Each Region walks its encounter list, and when one finishes EnemyDeath
 * moves to the next region in fixed order, ending the game after Boss. Hit and Miss use playerTurn
 * to decide whose event to raise, and EnemyController reaches this manager through the static
 * instance set in Awake.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

public class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Enum values double as indexes into regions, so that list must follow this order.
    /// </summary>
    public enum Regions
    {
        Forest,
        Mountains,
        Town,
        Eldritch,
        Boss
    }

    [System.Serializable]
    public class Region
    {
        public string Name = "Region";
        public Sprite backgroundArt;
        public List<Encounter> encounters;
        public List<EntityID> randomEntities;
        private int progress = 0;
        public bool completed
        {
            get; private set;
        }

        public void Reset()
        {
            progress = 0;
            completed = false;
        }
        public EntityID GetNext()
        {
            // Needs progress below encounters.Count and does not advance. A random encounter picks
            // uniformly from randomEntities, because Random.Range with ints excludes the upper
            // bound; otherwise the fixed enemyID is used.
            if (encounters[progress].random)
            {
                return randomEntities[Random.Range(0, randomEntities.Count)];
            }
            return encounters[progress].enemyID;
        }

        /// <summary>
        /// Completion is flagged as soon as the last encounter is passed; Reset clears progress
        /// and this flag.
        /// </summary>
        public void Advance()
        {
            // With 3 encounters, the third Advance raises progress to 3 and marks the region
            // completed.
            progress++;
            if (progress >= encounters.Count)
            {
                completed = true;
            }
        }
    }

    [System.Serializable]
    public class Encounter
    {
        /// <summary>
        /// When set, enemyID is ignored and the enemy is drawn from the region's randomEntities.
        /// </summary>
        public bool random;
        public EntityID enemyID;
    }

    public Regions currentRegion;
    public List<Region> regions;
    public UnityEvent OnPlayerTurn;
    public UnityEvent OnEnemyTurn;
    public UnityEvent BattleStart;
    public UnityEvent RitualTransition;
    public UnityEvent BattleTransition;
    public UnityEvent OnPlayerDeath;
    public UnityEvent OnEnemyDeath;
    public UnityEvent OnPlayerAttack;
    public UnityEvent OnEnemyAttack;
    public UnityEvent OnPlayerHitEnemy;
    public UnityEvent OnPlayerMissedEnemy;
    public UnityEvent OnEnemyHitPlayer;
    public UnityEvent OnEnemyMissedPlayer;
    public UnityEvent GameWin;

    public PlayerController player;
    public EnemyController enemy;
    public RitualController ritual;
    public AudioController audioController;
    public Image background;
    
    public static BattleManager instance { get; private set; }
    /// <summary>
    /// True from BeginPlayerTurn until PlayerTakeTurn, and read by Hit and Miss.
    /// </summary>
    public bool playerTurn;

    public void BeginGame()
    {
        // The first battle starts before the background is set from the current region.
        StartBattle();
        background.sprite = regions[(int)currentRegion].backgroundArt;
    }

    /// <summary>
    /// Rewinds every region and returns to the first one, with its background.
    /// </summary>
    public void ResetProgress()
    {
        for (int x = 0; x < regions.Count; x++)
        {
            regions[x].Reset();
        }
        currentRegion = Regions.Forest;
        background.sprite = regions[(int)currentRegion].backgroundArt;
    }
    public void EnemyDeath()
    {
        Debug.Log("Player has one, transition to ritual");
        OnEnemyDeath.Invoke();
        // The ritual is handed the defeated enemy before the region advances, since
        // TransitionToBattle will later replace EnemyController's entity.
        TransitionToRitual(true);
        regions[(int)currentRegion].Advance();
        if (regions[(int)currentRegion].completed)
        {
            // For example, finishing Forest's last encounter moves to Mountains and swaps the art.
            // Finishing Boss calls EndGame and returns without changing region or art.
            switch (currentRegion)
            {
                case Regions.Forest:
                    currentRegion = Regions.Mountains;
                    break;
                case Regions.Mountains:
                    currentRegion = Regions.Town;
                    break;
                case Regions.Town:
                    currentRegion = Regions.Eldritch;
                    break;
                case Regions.Eldritch:
                    currentRegion = Regions.Boss;
                    break;
                case Regions.Boss:
                    EndGame();
                    return;
            }
            background.sprite = regions[(int)currentRegion].backgroundArt;
        }
    }

    public void EndGame()
    {
        GameWin.Invoke();
    }

    public void PlayerDeath()
    {
        Debug.Log("Player has been vanquished, transition to ritual");
        // A loss does not advance the region, so the next battle draws from the same encounter
        // again.
        player.Retreat();
        OnPlayerDeath.Invoke();
        TransitionToRitual(false);
    }

    public void PlayerAttack(BodyPartID id)
    {
        OnPlayerAttack.Invoke();
        audioController.PlayPlayerAttack(id);
    }

    public void EnemyAttack(BodyPartID id)
    {
        OnEnemyAttack.Invoke();
        audioController.PlayEnemyAttack(id);
    }

    public void Hit()
    {
        if(playerTurn)
        {
            Debug.Log("Player Hit");
            OnPlayerHitEnemy.Invoke();
        }
        else
        {
            Debug.Log("Enemy Hit");
            OnEnemyHitPlayer.Invoke();
        }
    }

    public void Miss()
    {
        if(playerTurn)
        {
            Debug.Log("Player Missed");
            OnPlayerMissedEnemy.Invoke();
        }
        else
        {
            Debug.Log("Enemy Missed");
            OnEnemyMissedPlayer.Invoke();
        }
    }
    public void RitualDone()
    {
        TransitionToBattle();
    }

    /// <summary>
    /// A win passes the current enemy to ritual.PlayerWin and a loss calls EnemyWin; both then fire
    /// RitualTransition.
    /// </summary>
    private void TransitionToRitual(bool successful)
    {
        if (successful == true)
        {
            ritual.PlayerWin(EnemyController.instance.entity);
        }
        else
        {
            ritual.EnemyWin();
        }
        RitualTransition.Invoke();
    }

    public EntityID NextEnemy()
    {
        return regions[(int)currentRegion].GetNext();
    }

    public void TransitionToBattle()
    {
        // The new entity must be in place before BeginBattle prepares its health and displays. The
        // events then fire before the player's turn opens.
        EnemyController.instance.ChangeEntity(NextEnemy());
        EnemyController.instance.BeginBattle();
        BattleTransition.Invoke();
        BattleStart.Invoke();
        BeginPlayerTurn();
    }

    private void BeginPlayerTurn()
    {
        // The flag is set before OnPlayerTurn fires, so listeners already see it as the player's
        // turn.
        playerTurn = true;
        OnPlayerTurn.Invoke();
        player.BeginTurn();
    }

    /// <summary>
    /// The turn flag is cleared after the player's ability has resolved, so hit and miss calls
    /// after this point count as the enemy's.
    /// </summary>
    public void PlayerTakeTurn()
    {
        playerTurn = false;
        player.UpdateAbilityPanels();
        enemy.DisplayParts();
        enemy.UpdateHpBar();
    }
    public void EndPlayerTurn()
    {
        BeginEnemyTurn();
    }

    private void BeginEnemyTurn()
    {
        OnEnemyTurn.Invoke();
        // The enemy acts inside BeginTurn, so the player's bar and panels refresh right after its
        // ability lands. Its turn ends later, when EnemyController calls EndEnemyTurn after a
        // short delay.
        enemy.BeginTurn();
        player.UpdateHpBar();
        player.UpdateAbilityPanels();
    }

    public void EndEnemyTurn()
    {
        BeginPlayerTurn();
    }


    /// <summary>
    /// TransitionToBattle fires BattleStart and starts the player's turn.
    /// </summary>
    private void StartBattle()
    {
        Debug.Log("Starting Battle");
        TransitionToBattle();
    }

    private void Awake()
    {
        instance = this;
    }
}
