/*
 * Runs the classic mode: swarmTypes is walked in order, and each full pass raises the level, which
 * shortens later swarm delays. A kill of a guy flagged IsThatGuy speeds up the player's movement
 * and turning and raises the guy limit. It also pulls the colour switch delay toward its minimum
 * as speed nears maxSpeed. Start must run before the other methods, because it caches the first
 * swarm type, the colour switch and the starting speed.
 */
using UnityEngine;

public class KTG_GameModeClassic : KTG_GameMode {

	private KTG_OtherGuy.GuyType swarmLevel = KTG_OtherGuy.GuyType.SAD;

	public float thatGuySwarmMod;

	public KTG_OtherGuy.GuyType[] swarmTypes;

	private int swarmIndex;

	private FillColorSwitch colorSwitch;

	public override GameType Type {
		get { return GameType.CLASSIC; }
	}

	void Start() {
		swarmLevel = swarmTypes[0];
		colorSwitch = Camera.mainCamera.GetComponentInChildren<FillColorSwitch>();
		thisGuyStartSpeed = KTG_GameplayManager.ThisGuy.maxSpeed;
	}

	public override float CalcSwarmDelay() {
		// Each level multiplies the delay by 0.8. With bounds 10–20 at level 2, the factor is
		// 0.64, giving 6.4–12.8.
		return Random.Range(minSwarmDelay, maxSwarmDelay) * Mathf.Pow(0.8f, curLevel);
	}

	public override KTG_OtherGuy.GuyType CalcSwarmType() {
		// Running past the end of the list wraps to the start and counts as a new level.
		if (swarmIndex >= swarmTypes.Length) {
			curLevel++;
			swarmIndex = 0;
		}

		swarmLevel = swarmTypes[swarmIndex];

		// An OTHER entry stands for a random pick. Starting at a random index, it steps forward
		// with wrap-around and counts only entries that are neither OTHER nor IMPOSTER, stopping
		// on the limit-th one. At least one such entry must exist, or the loop cannot finish.
		if (swarmLevel == KTG_OtherGuy.GuyType.OTHER) {

			swarmIndex++;

			int start = Random.Range(0, swarmTypes.Length);
			int limit = Random.Range(1, swarmTypes.Length);
			int i = 0;
			while (i < limit) {
				start++;
				if (start >= swarmTypes.Length) {
					start = 0;
				}
				if (swarmTypes[start] != KTG_OtherGuy.GuyType.OTHER && swarmTypes[start] != KTG_OtherGuy.GuyType.IMPOSTER) {
					i++;
				}
			}
			return swarmTypes[start];
		}

		swarmIndex++;
		return swarmLevel;
	}

	public override void KnifedAGuy(KTG_OtherGuy guy, KTG_GameplayManager.CauseOfDeath cause) {

		// While an OTHER-type swarm runs, every kill adds thatGuySwarmMod to the swarm timer.
		if (KTG_GameplayManager.CurSwarm == KTG_OtherGuy.GuyType.OTHER) {
			KTG_GameplayManager.SwarmTimer += thatGuySwarmMod;
		}

		if (guy.IsThatGuy) {
			KTG_GameplayManager.ThisGuy.AddSpeed(thatGuySpeedBoost, maxSpeed);
			KTG_GameplayManager.ThisGuy.AddTurnSpeed(thatGuyTurnBoost, maxTurn, maxTurnAccel);
			KTG_GameplayManager.AddGuyLimit(thatGuyLimit);

			// The fraction is speed progress. With a start speed of 10, maxSpeed of 20 and a
			// current speed of 15, it is 0.5, so the delay sits halfway between its max and min.
			colorSwitch.curSwitchDelay = Mathf.Lerp(colorSwitch.maxSwitchDelay, colorSwitch.minSwitchDelay, (KTG_GameplayManager.ThisGuy.maxSpeed - thisGuyStartSpeed)/(maxSpeed - thisGuyStartSpeed));
		}
	}
}
