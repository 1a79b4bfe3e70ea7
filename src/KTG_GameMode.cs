/*
 * Holds the tunable settings shared by every game mode, and virtual hooks that subclasses override
 * to decide swarm timing, swarm type and reactions to kills, spawns and bosses. The base versions
 * are neutral: no swarm delay, OTHER as the swarm type, empty handlers. Only swarm duration is
 * worked out here, as a random pick between the two duration bounds.
 */
using UnityEngine;

public class KTG_GameMode : MonoBehaviour {
	public string modeName = "CLASSIC";
	public string statsPrefix = "";

	/// <summary>
	/// Subclasses raise this: Classic once per full pass through its swarm list, Super once per
	/// boss kill.
	/// </summary>
	protected int curLevel;

	public float startTime = 60;
	public float startMulti = 1;
	public int startGuysLimit = 10;

	public float maxSpeed;
	public float maxMulti = 100;
	public float maxTime = 10000;
	public int maxGuysLimit = 50;
	public int absoluteMaxGuysLimit = 100;
	public float maxTurn;
	public float maxTurnAccel;

	public float thatGuyMulti = 0.1f;
	public float notThatGuyMulti = -1;
	public float thatGuyTime = 10;
	public float notThatGuyTime = -5;
	public int thatGuyLimit = 2;
	public int levelGuyLimit = 10;

	public float thatGuySpeedBoost = 0.85f;
	public float thatGuyTurnBoost = 5;

	/// <summary>
	/// Set by subclasses in Start from the player's maxSpeed. It is the zero point when speed
	/// progress toward maxSpeed is measured.
	/// </summary>
	protected float thisGuyStartSpeed;

	public float multiDecayDelay = 2;
	public float multiDecayInterval = 1;
	public float multiDecayAmount;

	public float maxSpawnDelay = 2;
	public float minSpawnDelay = 0.5f;

	public int maxLerpSpawn = 10;
	public int minLerpSpawn = 2;

	public float minThatGuyDistance = 15;

	public float minSwarmDelay;
	public float maxSwarmDelay;

	public float minSwarmDuration;
	public float maxSwarmDuration;

	public int swarmThreshold;
	public float swarmLevelMod = 0.8f;
	public float swarmSpawnSpeedMod = 2;

	public float notThatGuyDecay = 0.8f;
	public float notThatGuyDuration = 1;

	public int startingBombs = 3;
	public int maxBombs = 9;

	public int CurLevel {
		get { return curLevel; }
	}

	public float ThisGuyStartSpeed {
		get { return thisGuyStartSpeed; }
	}

	public enum GameType {
		CLASSIC, SUPER, OTHER
	}
	// overridden in inherited classes to base calculations on settings above
	public virtual GameType Type { get { return GameType.OTHER; } }

	public virtual float CalcSwarmDelay() { return 0; }

	/// <summary>
	/// The float Random.Range includes both bounds, so a 3–5 range can return exactly 5.
	/// </summary>
	public float CalcSwarmDuration() { return Random.Range(minSwarmDuration, maxSwarmDuration); }

	/// <summary>
	/// Either bound being positive turns swarms on. With both bounds at zero, as the defaults leave
	/// them, swarms stay off.
	/// </summary>
	public bool SwarmsEnabled() { return minSwarmDuration > 0 || maxSwarmDuration > 0; }

	public virtual KTG_OtherGuy.GuyType CalcSwarmType() { return KTG_OtherGuy.GuyType.OTHER; }

	public virtual void KnifedAGuy(KTG_OtherGuy guy, KTG_GameplayManager.CauseOfDeath cause) { }
	public virtual void StartSwarm() { }
	public virtual void EndSwarm() { }
	public virtual void GuySpawned(KTG_OtherGuy guy) { }
	public virtual void BossKilled() { }
}
