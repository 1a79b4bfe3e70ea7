/*
 * Drives the settings screen: volume sliders, sign-in and sign-out buttons, a double-click toggle,
 * a patient set choice, credits and a restore purchases panel. Slider and toggle handlers apply
 * their changes at once. The volumes and patient set written into GameManager.SettingsTable here
 * are saved by the SaveSettings call in the exit option before the main menu loads. Update
 * re-derives the sign-in buttons from the live sign-in state every frame.
 */
using UnityEngine;

public class DD_OptionsMenu : MenuBase
{
	public enum Options
	{
		EXIT
	}
	
	public UISlider sfxSlider;
	public UISlider musicSlider;
	public GameObject signInButton;
	public GameObject signOutButton;
	public GameObject doubleClickOn;
	public GameObject credits;
	public GameObject optionsObject;
	public GameObject restorePurchasesPanel;
	public GameObject restorePurchaseOption;
	public UILabel restoreLabel;
	
	public float sfxSoundDelay = 0.5f;
	/// <summary>
	/// Counts down in Update; SFXSliderChange plays a preview sound only when the timer has reached
	/// zero, then resets it, so dragging the slider plays at most one sound per sfxSoundDelay
	/// seconds (0.5 by default).
	/// </summary>
	private float sfxTimer;
	
	private bool doubleClickSetting = false;
	
	public GameObject[] patientSetChecks;
	
	// Use this for initialization
	void Awake ()
	{
		sfxTimer = sfxSoundDelay;
		
		sfxSlider.sliderValue = AudioManager.SfxVolume;
		musicSlider.sliderValue = AudioManager.MusicVolume;
	}
	
	void Start ()
	{
		base.Start();
		
		signInButton.SetActive(!GoogleGamesManager.IsSignedIn());
		signOutButton.SetActive(!signInButton.activeSelf);
		
		doubleClickSetting = GameManager.IsDoubleClickOn();
		doubleClickOn.SetActive(doubleClickSetting);
		
		credits.SetActive(false);
		int patientSet = 0;
		// A missing PatientSet entry is stored as 0, so set 0 is checked and later reads of the
		// key find a value.
		if (!GameManager.SettingsTable.ContainsKey("PatientSet"))
			GameManager.SettingsTable["PatientSet"] = 0;
		else
			patientSet = (int)GameManager.SettingsTable["PatientSet"];
		for (int i = 0; i < patientSetChecks.Length; i++)
		{
			patientSetChecks[i].SetActive(i == patientSet);
		}
		
		restorePurchasesPanel.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		base.Update();
		
		//Determine proper sign in/out button
		signInButton.SetActive(!GoogleGamesManager.IsSignedIn());
		signOutButton.SetActive(!signInButton.activeSelf);
		
		sfxTimer -= Time.deltaTime;
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OptionSelected((int)Options.EXIT);
		}
	}
	
	public override void OptionSelected (int option)
	{
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, true, true);
		
		Options e = (Options)option;
        switch (e)
        {
			case Options.EXIT:
				// Volumes are copied into the settings table before saving so the values set by
				// the sliders survive the scene change.
				GameManager.SettingsTable["SFXVolume"] = AudioManager.SfxVolume;
				GameManager.SettingsTable["MusicVolume"] = AudioManager.MusicVolume;
				GameManager.SaveSettings();
                GameManager.LoadLevel("DD_MainMenu");
				break;
		}
	}
	
	public void SFXSliderChange()
	{
		AudioManager.SetSFXVolume(sfxSlider.sliderValue);
		if (sfxTimer <= 0)
		{
			AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, false);
			sfxTimer = sfxSoundDelay;
		}
	}
	
	public void MusicSliderChange()
	{
		AudioManager.SetMusicVolume(musicSlider.sliderValue);
	}
	
	public void SignInPressed()
	{
		GoogleGamesManager.SignIn();
		// Records whatever the status is right after the SignIn call; the buttons swap here only
		// if sign-in already reports success, and otherwise Update corrects them later.
		GameManager.SignedIn(GoogleGamesManager.IsSignedIn());
		if (GoogleGamesManager.IsSignedIn())
		{
			signInButton.SetActive(false);
			signOutButton.SetActive(true);
		}
	}
	
	public void SignOutPressed()
	{
		GoogleGamesManager.SignOut();
		GameManager.SignedIn(GoogleGamesManager.IsSignedIn());
		if (!GoogleGamesManager.IsSignedIn())
		{
			signInButton.SetActive(true);
			signOutButton.SetActive(false);
		}
	}
	
	public void DoubleClickPressed()
	{
		doubleClickSetting = !doubleClickSetting;
		GameManager.SetDoubleClick(doubleClickSetting);
		doubleClickOn.SetActive(doubleClickSetting);
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, false);
	}
	
	void CreditsPressed()
	{
		optionsObject.SetActive(false);
		credits.SetActive(true);
	}
	
	void BackPressed()
	{
		optionsObject.SetActive(true);
		credits.SetActive(false);
	}
	
	void PatientSetPressed(int index)
	{
		for (int i = 0; i < patientSetChecks.Length; i++)
		{
			patientSetChecks[i].SetActive(i == index);
		}
		// Changed only in memory here; it is persisted when the exit option saves settings.
		GameManager.SettingsTable["PatientSet"] = index;
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, false);
	}
	
	void MoreGamesPressed()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio"); 
	}
	
	void RestorePurchasesPressed()
	{
		restorePurchasesPanel.SetActive(true);
		// Hidden while the restore runs; TransactionsRestored shows it again for either result so
		// the panel can be dismissed.
		restorePurchaseOption.SetActive(false);
		restoreLabel.text = "Attempting to restore transactions...";
		
		Unibiller.restoreTransactions();
	}
	
	public void TransactionsRestored(bool successful)
	{
		if (successful)
		{
			restoreLabel.text = "Your transactions have been restored. Have a nice day.";
		}
		else
		{
			restoreLabel.text = "Your transactions could not be restored for some reason. Try again later or write to contact@studio.example for support.";
		}
		restorePurchaseOption.SetActive(true);
	}
	
	void OkPressed()
	{
		restorePurchasesPanel.SetActive(false);
	}
}
