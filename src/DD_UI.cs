using UnityEngine;

/// The gameplay HUD: score, multiplier and its fill, time, bodycount, level and streak popups,
/// patients killed, the startup and wrap-up panels and the current tool. The static methods
/// write to the instance's widgets, so they work while the HUD is still inactive.
public class DD_UI : MonoBehaviour
{
	public static DD_UI instance;

	public UILabel scoreLabel;
	public UILabel multiLabel;
	public UIFilledSprite multiFill;
	public UILabel timeLabel;
	public UILabel bodycountLabel;
	public GameObject levelPopup;
	public UILabel levelLabel;
	public GameObject streakPopup;
	public UILabel streakLabel;
	public UILabel patientsKilledLabel;
	public GameObject startupObject;
	public GameObject wrapupObject;
	public UISprite toolSprite;
	public GameObject toolObject; // the slot the current tool is parented to

	/// The slot the current tool is parented to.
	public static GameObject ToolObject
	{
		get { return instance.toolObject; }
	}

	void Awake()
	{
		instance = this;
	}

	public static void ShowStartup(bool show)
	{
		instance.startupObject.SetActive(show);
	}

	public static void ShowWrapup(bool show)
	{
		instance.wrapupObject.SetActive(show);
	}

	public static void SetScore(int score)
	{
		instance.scoreLabel.text = score.ToString();
	}

	/// Shown as "x1.5".
	public static void SetMulti(float multi)
	{
		instance.multiLabel.text = "x" + multi.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// Fills the multiplier bar to fill (0 to 1); stage is the multiplier stage it belongs to.
	public static void UpdateMultiFill(float fill, int stage)
	{
		instance.multiFill.fillAmount = Mathf.Clamp01(fill);
	}

	/// Time left, as minutes and seconds.
	public static void UpdateTime(float seconds)
	{
		instance.timeLabel.text = StringUtility.TimeToStringMinutes(seconds);
	}

	/// Hides the time in modes without a time limit.
	public static void DisableTime()
	{
		instance.timeLabel.gameObject.SetActive(false);
	}

	/// Pulses the time label (its TweenScaleTo, if it has one); called each of the last seconds.
	public static void TimeScale()
	{
		TweenScaleTo tween = instance.timeLabel.GetComponent<TweenScaleTo>();
		if (tween != null)
			tween.Activate();
	}

	/// Kills left before the game ends.
	public static void UpdateBodycount(int remaining)
	{
		instance.bodycountLabel.text = remaining.ToString();
	}

	/// Hides the bodycount in modes without a kill limit.
	public static void DisableBodycount()
	{
		instance.bodycountLabel.gameObject.SetActive(false);
	}

	/// Shows the level reached; in timed modes the level also brings a time bonus.
	public static void ShowLevelPopup(int level, bool timed)
	{
		string text = "Level " + level;
		if (timed)
			text += "\nTime Bonus!";
		instance.levelLabel.text = text;
		Show(instance.levelPopup);
	}

	/// Shows a streak of patients and the points it gave.
	public static void ShowStreakPopup(int patients, int points)
	{
		instance.streakLabel.text = patients + " Streak!\n+" + points;
		Show(instance.streakPopup);
	}

	/// Shows how many patients died in a row.
	public static void ShowPatientsKilled(int killed)
	{
		instance.patientsKilledLabel.text = killed + " Killed!";
		Show(instance.patientsKilledLabel.gameObject);
	}

	/// Shows the current tool's sprite, or hides it when no tool is equipped.
	public static void SetToolSprite()
	{
		DD_Item tool = DD_Inventory.CurTool;
		if (tool != null)
		{
			instance.toolSprite.spriteName = tool.spriteName;
			instance.toolSprite.MakePixelPerfect();
			instance.toolSprite.gameObject.SetActive(true);
		}
		else
		{
			instance.toolSprite.gameObject.SetActive(false);
		}
	}

	// Re-activates a popup so its OnEnable timers and tweens start over.
	private static void Show(GameObject popup)
	{
		popup.SetActive(false);
		popup.SetActive(true);
	}
}
