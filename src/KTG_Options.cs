/*
 * Drives the options screen: it shows the mute state, the chosen control scheme and a credits
 * panel. Each button handler changes what is shown, and the mute and controls handlers also write
 * the choice to GameManager.SettingsTable and save it at once.
 */
using UnityEngine;

public class KTG_Options : MonoBehaviour {

    public enum Controls
	{
		CLASSIC = 0,
		JOYSTICK_LEFT = 1,
		JOYSTICK_RIGHT = 2
	}
	
	public GameObject joystickCheckbox;
	public GameObject classicCheckbox;
	public ToggleLabel muteButton;
    public GameObject credits;
    public GameObject options;
    public GameObject returnButton;
    ActivationSelector checkBoxes;

	// Use this for initialization
	void Start () {
		if (AudioListener.volume > 0.0f)
			muteButton.SetLabel(0);
		else
			muteButton.SetLabel(1);
        credits.SetActive(false);
        returnButton.SetActive(false);

        // The Controls entry is read as bytes and converted with BitConverter, so it must already
        // be present in byte form when this menu starts.
        int controlScheme = System.BitConverter.ToInt32((byte[])GameManager.SettingsTable["Controls"], 0);

        checkBoxes = GetComponent<ActivationSelector>();
        checkBoxes.SetSelected(controlScheme);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void MutePressed(){
		AudioUtility.Mute();
		if(AudioListener.volume > 0)
			GameManager.SettingsTable["Mute"] = 0;
		else
			GameManager.SettingsTable["Mute"] = 1;
		GameManager.SaveSettings();
	}
    void CreditsPressed()
    {
        credits.SetActive(true);
        returnButton.SetActive(true);
        options.SetActive(false);
        // The game music is stopped so that only the credits panel's own clip is heard.
        GameManager.instance.audio.Stop();
        credits.audio.Play();
    }
	void ControlsButtonPressed(int selection)
	{
		checkBoxes.SetSelected(selection);
		GameManager.SettingsTable["Controls"] = selection;
		GameManager.SaveSettings();
	}
    void ReturnPressed()
    {
        GameManager.LoadLevel("KTG_MainMenu");
    }
}
