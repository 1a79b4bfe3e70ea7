/*
 * Shows the objects of an array one at a time, sliding the current one out and the next one in
 * with iTween when ShiftSelection is called. Only one shift runs at a time: isShifting is set when
 * a shift starts and is cleared by the ShiftOnComplete callback of the incoming tween, while
 * ShiftOffComplete deactivates the outgoing object. The selection wraps around both ends of the
 * array, and lockY levels the forward and back slots to the center's height.
 */
using UnityEngine;

public class ObjectConveyor : MonoBehaviour {

	public GameObject[] selectionObjects;
	public int curSelected;
	public float shiftTime;
	public Transform forwardPosition;
	public Transform backPosition;
	public Transform centerPosition;
	
	public int CurSelected{
		get{return curSelected;}
	}
	Vector3 center;

	public bool baseOnTransform;
	public bool lockY = true;

	bool isShifting;

	void Start () {
		//Call Uianchor's update to clean up any field errors
		UIAnchor[] anchors= GetComponentsInChildren<UIAnchor>();
		if(anchors!=null && anchors.Length>0){
			for(int i=0;i<anchors.Length;i++){
				anchors[i].Update();
			}
		}
		if (centerPosition == null) {
			// With no center set, a slot is made where the first object starts, beside it, so the
			// center does not move with that object.
			centerPosition = new GameObject("CenterPosition").transform;
			centerPosition.parent = selectionObjects[0].transform.parent;
			centerPosition.position = selectionObjects[0].transform.position;
		}
		UpdatePositions();
		// The center point is captured once here; when baseOnTransform is off, later shifts aim at
		// this stored point even if the center transform moves.
		center=centerPosition.position;
	}

	void OnEnable () {
		// Only an index inside the array is applied; otherwise the current active states are left
		// as they are.
		if (curSelected >= 0 && curSelected < selectionObjects.Length) {
			SetSelected (curSelected);
		}
	}

	void Update () {
	}

	public void ShiftSelection (int shift) {
		// Calls made during a running shift are dropped, not queued.
		if (isShifting) {return;}
		//Sanitize Input
		if (shift < -1) {shift = -1;}
		// Any step is clamped to one, so a call with 3 moves a single slot.
		if (shift > 1) {shift = 1;}

		Transform exitPosition = centerPosition;
		Transform entryPosition = centerPosition;
		//Shift Backwards
		if (shift < 0) {
			// Going backward, the current object leaves toward the forward slot and the new one
			// enters from the back slot; going forward is the mirror of this.
			exitPosition = forwardPosition;
			entryPosition = backPosition;
		}
		//Shift Forwards
		else if (shift > 0) {
			exitPosition = backPosition;
			entryPosition = forwardPosition;
		}

		UpdatePositions ();

		//Shift off screen
		iTween.MoveTo (selectionObjects[curSelected], iTween.Hash ("position", exitPosition, "time", shiftTime,
		                                                           "oncomplete", "ShiftOffComplete", "oncompleteparams", curSelected,
		                                                           "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
		isShifting = true;

		//Move cur selected 
		curSelected += shift;
		// Example with 4 objects: index 0 shifted by -1 becomes 3, and index 3 shifted by +1
		// becomes 0.
		if (curSelected < 0) {curSelected = selectionObjects.Length-1;}
		else if (curSelected >= selectionObjects.Length) {curSelected = 0;}

		// The incoming object is activated and placed at the entry slot before its tween starts
		// from there.
		selectionObjects[curSelected].SetActive (true);
		selectionObjects[curSelected].transform.position = entryPosition.position;
		if(baseOnTransform){
			iTween.MoveTo (selectionObjects[curSelected], iTween.Hash ("position", centerPosition.position, "time", shiftTime, 
		                                                           "oncomplete", "ShiftOnComplete", 
		                                                           "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
		}
		else{
			iTween.MoveTo (selectionObjects[curSelected], iTween.Hash ("position", center, "time", shiftTime, 
		                                                           "oncomplete", "ShiftOnComplete", 
		                                                           "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
		}
	}

	/// <summary>
	/// Gets the outgoing index through oncompleteparams, because curSelected has already moved on
	/// by the time this runs.
	/// </summary>
	public void ShiftOffComplete (int item) {
		selectionObjects[item].SetActive (false);
	}

	public void ShiftOnComplete () {
		isShifting = false;
	}

	void UpdatePositions () {
		Vector3 pos = forwardPosition.position;
		if (lockY) {
			// Only the y of the forward and back slots changes; their x and z stay where they are.
			pos.y = centerPosition.position.y;
		}
		forwardPosition.position = pos;
		pos = backPosition.position;
		if (lockY) {
			pos.y = centerPosition.position.y;
		}
		backPosition.position = pos;
	}

	public void SetSelected (int s) {
		curSelected = s;
		for (int i = 0; i < selectionObjects.Length; i++) {
			selectionObjects[i].SetActive (curSelected == i);
		}

		// Objects other than the selected one are only deactivated, not moved.
		selectionObjects[curSelected].transform.position = centerPosition.position;
	}

	public GameObject GetSelected () {
		return selectionObjects[curSelected];
	}
}
