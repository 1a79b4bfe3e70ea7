/*
 * Holds the grid, pill anchor points and every DD_Cell found beneath it at Awake, and turns cell
 * clicks into pill dispenses.
 */
using UnityEngine;

public class DD_Playfield : MonoBehaviour
{
	public SquareGraph grid;
	public Transform pillPoint;
	public Transform nextPillPoint;
	
	DD_Cell[] cells;

	public DD_Cell[] Cells
	{
		get
		{
			return cells;
		}
	}

	// Initialization
	void Awake()
	{ 
		if(grid == null)
		{
			grid = GetComponentInChildren<SquareGraph>();

		}
		cells = GetComponentsInChildren<DD_Cell>();
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	// Notifies game manager that a patient was clicked on
	public void CellClicked(DD_Cell cell)
	{
		// With double click on, a click sets the preview for that patient and current pill, and a
		// second click on the same patient while the preview shows dispenses; otherwise the
		// preview hides and the pill dispenses at once.
		if(DD_GameplayManager.DoubleClick)
		{
			if(cell.patient == DD_GameplayManager.ClickPreview.CurPatient
				&& DD_GameplayManager.ClickPreview.gameObject.activeSelf)
			{

				DD_GameplayManager.ClickPreview.gameObject.SetActive(false);

				DD_GameplayManager.DispensePill(cell);
			}
			else
			{
				DD_GameplayManager.ClickPreview.SetClickPreview(cell.patient,
					DD_GameplayManager.CurrentlyUsedPill());
			}
		}
		else
		{
			DD_GameplayManager.ClickPreview.gameObject.SetActive(false);
			
			DD_GameplayManager.DispensePill(cell);
		}
	}
}
