/*
 * Each grid cell tracks whether a patient collider overlaps it, and while it stays empty it counts
 * down a spawn delay. FixedUpdate sets empty back to true after using it, and OnTriggerStay clears
 * it again while a patient overlaps. So each step's count reflects the overlaps of the step
 * before. SpawnQ passes a spawn request along neighborCells[0] until it reaches a spawner cell.
 * PillPlusEffect moves from cell to cell in one direction, improving each patient it finds.
 */
using UnityEngine;

public class DD_Cell : SquareNode 
{
	const float spawnDelay = 0.1f;
	
	public DD_Playfield playfield;
	public DD_Patient patient;
	public DD_Cell[] neighborCells;
	public bool spawner;

	float spawnTimer;
	bool spawnReady;
	bool empty;
	bool spawnQ;

    public bool SpawnReady {
        // With a 0.02 s fixed step, the 0.1 s timer reaches zero after about five empty steps in a
        // row.
        get { return spawnTimer <= 0f && empty; }
    }
	
	void Start()
	{
		if( playfield == null )
			playfield = (DD_Playfield)GameObject.FindObjectOfType(typeof(DD_Playfield));
	}
	
	void FixedUpdate()
	{
		if( empty )
			spawnTimer -= Time.fixedDeltaTime;
		else
			spawnTimer = spawnDelay;
		
		// If this reset is removed, one past overlap keeps the cell marked full forever.
		empty = true;
	}
	
	public void SpawnQ()
	{
		// The request walks neighborCells[0] and stops silently at a null neighbor.
		if( spawner && patient == null )
			DD_GameplayManager.SpawnPatient( this );
		else if( null != neighborCells[0] )
			neighborCells[0].SpawnQ();
	}

    // A tap sends OnPress(true) then OnPress(false); only the press acts, so a tap gives one pill.
    private void OnPress(bool isPressed)
    {
        if (isPressed && !spawner)
            playfield.CellClicked(this);
    }

    public void ClearCell()
    {
        patient = null;
        state = NodeState.EMPTY;
    }

    public void SetSpawnTimer()
    {
        spawnTimer = spawnDelay;
    }

    void OnTriggerStay(Collider other)
	{
		if( other.gameObject.layer == LayerMask.NameToLayer( "Patient" ) )
			empty = false;
	}
	
    public void PillPlusEffect(int direction, bool super = false)
    {
        if (patient && patient.enabled)
            if (super)
                patient.curState.ChangeState(DD_PatientState.StateType.NEUTRAL, DD_Patient.StateChange.FIVE_EFFECT);
            else
                patient.curState.ImproveState();

        DD_Cell cell = neighborCells[direction];
        if (cell != null)
        {
            // The chain stops before a spawner cell, so that cell's patient is never changed.
            if (cell.spawner)
                return;

            cell.PillPlusEffect(direction, super);
        }
    }
    public void PillPlusEffect(SquareNode.Adjacency direction, bool super = false)
    {
        PillPlusEffect((int)direction, super);
    }
}
