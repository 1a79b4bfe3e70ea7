/*
 * Cycles a camera's background color through a bounded history of colors, moving to the next entry
 * each time a countdown runs out. Start seeds the history with the camera's starting color, and
 * AddColor drops the oldest entry once maxLength is reached.
 */
using UnityEngine;
using System.Collections.Generic;

public class FillColorSwitch : MonoBehaviour {
	public float minSwitchDelay = .2f;
	public float maxSwitchDelay = 1f;
	public float setSwitchDelay = 2f;
	public float curSwitchDelay;
	public Camera cam;

	public int maxLength;

	private List<Color> colorList;
	private float switchTimer;

	private int index;

	void Start () {
		if (cam == null) {
			cam = GetComponent<Camera>();
		}
		colorList = new List<Color>();
		colorList.Add (cam.backgroundColor);
		curSwitchDelay = maxSwitchDelay;
	}
	
	void Update () {
		switchTimer -= Time.deltaTime;
		if (switchTimer <= 0) {
			ShiftColor ();
		}
	}

	public void AddColor (Color color) {
		if (colorList.Count < maxLength) {
			colorList.Add (color);
		}
		else {
			colorList.RemoveAt (0);
			colorList.Add (color);
		}
	}
	public void SetColor (Color color) {
		//Reset countdown
		switchTimer += curSwitchDelay;
		cam.backgroundColor = color;
	}

	public void SetAddColor (Color color) {
		SetColor (color);
		AddColor (color);
		// This overrides the increment SetColor just made, so a color set this way stays for
		// setSwitchDelay instead of curSwitchDelay.
		switchTimer = setSwitchDelay;
	}

	void ShiftColor () {
		index ++;
		if (index >= colorList.Count) {
			index = 0;
		}

		SetColor (colorList [index]);
	}
}
