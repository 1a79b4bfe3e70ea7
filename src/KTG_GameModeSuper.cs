/*
 * Runs the super mode, where the guy limit grows from score thresholds and the level grows from
 * boss kills. swarmOrder cycles without end; its OTHER and SPECIAL entries stand for random picks
 * from normalTypes or specialTypes. During a swarm the guy limit is raised, and the swarm ends
 * after swarmMaxSpawns spawns of its type. Kills of a guy flagged IsThatGuy drive the turning
 * stats and colour delay from speed progress, and step the speed boost through thresholds.
 */
using UnityEngine;

public class KTG_GameModeSuper : KTG_GameMode {

	private KTG_OtherGuy.GuyType swarmLevel = KTG_OtherGuy.GuyType.SAD;
	public float thatGuySwarmMod = -1;

	public int startPointsLevel = 1000;
	public int pointsLevel = 6000;
	public int levelCycle;
	public float[] speedThresholds;
	public float[] speedGains;

	/// <summary>
	/// The next score mark that grants more guy limit. It starts at startPointsLevel and rises by
	/// pointsLevel each time it is passed.
	/// </summary>
	private int curPointsLevel;

	public float levelScale = 2;
	public float levelMulti = 1;

	public int swarmLimitIncrease = 10;
	public int swarmMaxSpawns = 15;
	public int swarmMaxSpawnsLevel = 5;

	private int swarmSpawns;

	private int swarmIndex;
	public KTG_OtherGuy.GuyType[] swarmOrder;
	public KTG_OtherGuy.GuyType[] normalTypes;
	public KTG_OtherGuy.GuyType[] specialTypes;
	public KTG_OtherGuy.GuyType[] bossTypes;

	private float thisGuyStartRotation;
	private float thisGuyStartRotationAccel;

	/// <summary>
	/// The divisor for speed progress, so maxSpeed must differ from the starting speed.
	/// </summary>
	private float speedRange;
	private float maxSpeedScale;

	private FillColorSwitch colorSwitch;

	public override GameType Type {
		get { return GameType.SUPER; }
	}

	void Start() {
		curPointsLevel = startPointsLevel;
		thisGuyStartSpeed = KTG_GameplayManager.ThisGuy.maxSpeed;
		speedRange = maxSpeed - thisGuyStartSpeed;

		maxSpeedScale = maxSpeed / thisGuyStartSpeed;

		thisGuyStartRotation = KTG_GameplayManager.ThisGuy.maxRotation;
		thisGuyStartRotationAccel = KTG_GameplayManager.ThisGuy.rotationAccelRate;

		swarmLevel = normalTypes[0];
		colorSwitch = Camera.mainCamera.GetComponentInChildren<FillColorSwitch>();
	}

	public override float CalcSwarmDelay() {
		return Random.Range(minSwarmDelay, maxSwarmDelay);
	}

	public override KTG_OtherGuy.GuyType CalcSwarmType() {
		if (swarmIndex >= swarmOrder.Length) {
			swarmIndex = 0;
		}

		swarmLevel = swarmOrder[swarmIndex];

		swarmIndex++;

		if (swarmLevel == KTG_OtherGuy.GuyType.OTHER) {
			return normalTypes[Random.Range(0, normalTypes.Length)];
		}
		if (swarmLevel == KTG_OtherGuy.GuyType.SPECIAL) {
			return specialTypes[Random.Range(0, specialTypes.Length)];
		}

		return swarmLevel;
	}

	public override void KnifedAGuy(KTG_OtherGuy guy, KTG_GameplayManager.CauseOfDeath cause) {

		if (guy.IsThatGuy) {
			// A loop, so one kill can pass several marks. With a score of 14000, a mark of 1000
			// and a step of 6000, it passes 1000, 7000 and 13000, adds three limit increases, and
			// leaves the mark at 19000.
			while (KTG_GameplayManager.instance.baseScore > curPointsLevel) {
				KTG_GameplayManager.AddGuyLimit(thatGuyLimit);
				curPointsLevel += pointsLevel;
			}

			KTG_GameplayManager.ThisGuy.AddSpeed(thatGuySpeedBoost, maxSpeed);
			
			// Starting at 8 with a maxSpeed of 16, a speed of 12 gives 0.5. Mathf.Lerp clamps this
			// to 0–1, so turning stops at maxTurn.
			float speedProg = (KTG_GameplayManager.ThisGuy.maxSpeed - thisGuyStartSpeed)/speedRange;

			KTG_GameplayManager.ThisGuy.maxRotation = Mathf.Lerp(thisGuyStartRotation, maxTurn, speedProg);
			KTG_GameplayManager.ThisGuy.rotationAccelRate = Mathf.Lerp(thisGuyStartRotationAccel, maxTurnAccel, speedProg);
			
			// Every threshold is checked and the last one met wins, so thresholds should ascend,
			// with speedGains matched index by index. The new boost applies from the next kill on,
			// since AddSpeed has already run.
			for (int i = 0; i < speedThresholds.Length; i++) {
				if (KTG_GameplayManager.ThisGuy.maxSpeed >= speedThresholds[i]) {
					thatGuySpeedBoost = speedGains[i];
				}
			}

			// Unlike Classic, only these kills change the timer. The default of -1 shortens an
			// OTHER-type swarm.
			if (KTG_GameplayManager.CurSwarm == KTG_OtherGuy.GuyType.OTHER) {
				KTG_GameplayManager.SwarmTimer += thatGuySwarmMod;
			}
			colorSwitch.curSwitchDelay = Mathf.Lerp(colorSwitch.maxSwitchDelay, colorSwitch.minSwitchDelay, (KTG_GameplayManager.ThisGuy.maxSpeed - thisGuyStartSpeed)/(maxSpeed - thisGuyStartSpeed));
		}
	}

	public override void StartSwarm() {
		// EndSwarm takes away the same amount, so the two calls must pair up.
		KTG_GameplayManager.AddGuyLimit(swarmLimitIncrease, true);
		swarmSpawns = 0;
	}

	public override void EndSwarm() {
		KTG_GameplayManager.AddGuyLimit(-swarmLimitIncrease, true);
	}

	public override void GuySpawned(KTG_OtherGuy guy) {
		// Only spawns of the current swarm's type count toward ending it early.
		if (guy.GetGuyType() == KTG_GameplayManager.CurSwarm) {
			swarmSpawns++;
			if (swarmSpawns >= swarmMaxSpawns) {
				KTG_GameplayManager.instance.EndSwarm();
			}
		}
	}

	/// <summary>
	/// Each boss kill lets later swarms spawn more before they end: 15, then 20, then 25 with the
	/// defaults.
	/// </summary>
	public override void BossKilled() {
		curLevel++;
		swarmMaxSpawns += swarmMaxSpawnsLevel;
	}
}
