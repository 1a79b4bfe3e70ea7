/*
 * Shows, over a patient's cell, what a given pill would do to that patient and its four
 * neighbours. SetClickPreview stores the patient and pill, moves this object onto the cell and
 * resets the spin on all five face sprites. From then on Update recomputes every frame through
 * UpdateSprites, asking each patient's curState.PreviewChange for the change and mapping it to a
 * face in AssignSprite. The object hides itself once the stored patient is null or inactive.
 */
using UnityEngine;

public class DD_ClickPreview : MonoBehaviour 
{
	public UISprite pillSprite;
	public UISprite middleSprite;
	public UISprite upSprite;
	public UISprite downSprite;
	public UISprite leftSprite;
	public UISprite rightSprite;
	private DD_Pill curPill;
	private DD_Patient curPatient;
	
	public DD_Patient CurPatient
	{
		get{ return curPatient; }
		set{ curPatient = value; }
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateSprites();
	}
	
	public void SetClickPreview(DD_Patient p, DD_Pill pill)
	{
		curPill = pill;
		curPatient = p;
		
		// With no patient the pill sprite and position are left as they were; the stored null
		// makes UpdateSprites hide this object on its next run.
		if(curPatient == null)
			return;
		
		pillSprite.spriteName = curPill.sprite.spriteName;
		transform.position = p.cell.transform.position;
		gameObject.SetActive(true);
		
		// Clears spin left from an earlier preview; AssignSprite only calls Activate for
		// START_DYING when the spin is not already enabled, so without this reset a new preview
		// could carry over an old spin.
		downSprite.GetComponent<RandomSpin>().Deactivate();
		upSprite.GetComponent<RandomSpin>().Deactivate();
		leftSprite.GetComponent<RandomSpin>().Deactivate();
		rightSprite.GetComponent<RandomSpin>().Deactivate();
		middleSprite.GetComponent<RandomSpin>().Deactivate();
	}
	
	void UpdateSprites()
	{
		if(curPatient == null || !curPatient.gameObject.activeSelf)
		{
			gameObject.SetActive(false);
			return;
		}
		
		AssignSprite(middleSprite, curPatient.curState.PreviewChange(curPill), curPatient);
		DD_Patient neighbor;
		
		// neighborCells slots 0 to 3 feed the up, right, down and left sprites; an empty slot or a
		// cell without a patient hides that direction's sprite.
		if(curPatient.cell.neighborCells[0] != null)
			neighbor = curPatient.cell.neighborCells[0].patient;
		else
			neighbor = null;
		
		if(neighbor == null)
			DeactivateSprite(upSprite);
		else
			AssignSprite(upSprite, neighbor.curState.PreviewChange(curPill), neighbor);
		
		if(curPatient.cell.neighborCells[1] != null)
			neighbor = curPatient.cell.neighborCells[1].patient;
		else
			neighbor = null;
		if(neighbor == null)
			DeactivateSprite(rightSprite);
		else
			AssignSprite(rightSprite, neighbor.curState.PreviewChange(curPill), neighbor);
			
		if(curPatient.cell.neighborCells[2] != null)
			neighbor = curPatient.cell.neighborCells[2].patient;
		else
			neighbor = null;
		if(neighbor == null)
			DeactivateSprite(downSprite);
		else
			AssignSprite(downSprite, neighbor.curState.PreviewChange(curPill), neighbor);
			
		if(curPatient.cell.neighborCells[3] != null)
			neighbor = curPatient.cell.neighborCells[3].patient;
		else
			neighbor = null;
		if(neighbor == null)
			DeactivateSprite(leftSprite);
		else
			AssignSprite(leftSprite, neighbor.curState.PreviewChange(curPill), neighbor);
	}
	
	/// <summary>
	/// Every case except START_DYING stops the spin and shows a fixed face; START_DYING spins the
	/// patient's own sprite instead.
	/// </summary>
	void AssignSprite(UISprite s, DD_PatientState.ChangeType change, DD_Patient patient)
	{
		if(patient == null)
		{
			DeactivateSprite(s);
			return;
		}
			
		s.gameObject.SetActive(true);
		
		switch(change)
		{
			case DD_PatientState.ChangeType.DEPRESSED:
				s.gameObject.GetComponent<RandomSpin>().Deactivate();
				s.spriteName = "DepressedFace";
				s.MakePixelPerfect();
				break;
			// The explosion sprite is chosen by the patient's current colour, and a fixed 110 by
			// 110 scale replaces MakePixelPerfect.
			case DD_PatientState.ChangeType.DIE:
				s.gameObject.GetComponent<RandomSpin>().Deactivate();
				s.spriteName = "Explosion" + patient.curState.color;
				s.transform.localScale = new Vector3(110f, 110f, 1f);
				break;
			case DD_PatientState.ChangeType.HAPPY:
				s.gameObject.GetComponent<RandomSpin>().Deactivate();
				s.spriteName = "HappyFace";
				s.MakePixelPerfect();
				break;
			case DD_PatientState.ChangeType.HYPER:
				s.gameObject.GetComponent<RandomSpin>().Deactivate();
				s.spriteName = "HyperFaceMagenta";
				s.MakePixelPerfect();
				break;
			case DD_PatientState.ChangeType.MAD:
				s.gameObject.GetComponent<RandomSpin>().Deactivate();
				s.spriteName = "MadFace";
				s.MakePixelPerfect();
				break;
			case DD_PatientState.ChangeType.MANIC:
				s.gameObject.GetComponent<RandomSpin>().Deactivate();
				s.spriteName = "ManicFaceOrange";
				s.MakePixelPerfect();
				break;
			case DD_PatientState.ChangeType.NEUTRAL:
				s.gameObject.GetComponent<RandomSpin>().Deactivate();
				s.spriteName = "NeutralFace";
				s.MakePixelPerfect();
				break;
			case DD_PatientState.ChangeType.SAD:
				s.gameObject.GetComponent<RandomSpin>().Deactivate();
				s.spriteName = "SadFace";
				s.MakePixelPerfect();
				break;
			case DD_PatientState.ChangeType.START_DYING:
				RandomSpin r = s.gameObject.GetComponent<RandomSpin>();
				// Activates only when not already enabled, so a spin in progress is not restarted
				// by each frame's call.
				if(!r.enabled)
					r.Activate();
				s.spriteName = patient.sprite.spriteName;
				s.MakePixelPerfect();
				break;
			case DD_PatientState.ChangeType.STONED:
				s.gameObject.GetComponent<RandomSpin>().Deactivate();
				s.spriteName = "StonedFace";
				s.MakePixelPerfect();
				break;
			case DD_PatientState.ChangeType.TIRED:
				s.gameObject.GetComponent<RandomSpin>().Deactivate();
				s.spriteName = "TiredFace";
				s.MakePixelPerfect();
				break;
		}
	}
	
	/// <summary>
	/// Stops the spin only on a sprite that is active before hiding it.
	/// </summary>
	void DeactivateSprite(UISprite s)
	{
		if(s.gameObject.activeSelf)
			s.gameObject.GetComponent<RandomSpin>().Deactivate();
		s.gameObject.SetActive(false);
	}
}
