/*
 * Times each miner's trip as an async delay of totalTime divided by its velocity in milliseconds,
 * and credits the floor's coins through the AddCoins callback when the trip ends. On a floor with
 * a manager the trips repeat by themselves; without one a miner stops until clicked. A velocity
 * change in mid-trip cancels the pending delay and rescales the work that is left. Miner counts
 * come from the floor's grade.
 */
using System;
using BFF;
using UniRx.Async;
using UnityEngine;

public class MinerGameModel
{
	public delegate void AddCoins (int floor);

    /// <summary>
    /// The trip length in milliseconds at velocity 1; at velocity 2 the delay is 2826 ms.
    /// </summary>
    public const int totalTime = 5653;
    private Messenger messenger;
	private AddCoins addCoins;
	private CorridorModel corridorModel;
	private MinerModel minerModel;

	public MinerGameModel (Messenger messenger, CorridorModel model)
	{
		this.messenger = messenger;
		corridorModel = model;
		minerModel = new MinerModel (model.Alldatas ());
		InitMiner ();
	}

	public void SetCallback (AddCoins action)
	{
		addCoins = action;
	}

	private void InitMiner ()
	{
		// One miner is added per ADD_MINER_GRADE step while the remaining grade is at least 0,
		// capped at MINER_MAX_NUMBER, so grade 0 still gets miner id 1.
		for (int i = 0; i < corridorModel.Alldatas ().Count; i++) {
			int grade = corridorModel.Alldatas () [i].Grade;
			int floor = corridorModel.Alldatas () [i].Floor;
			int id = 0;
			while (grade >= 0 && id < MinerModel.MINER_MAX_NUMBER) {
				grade -= MinerModel.ADD_MINER_GRADE;
				id += 1;
				minerModel.AddMiner (floor, id);
				messenger.Post("msg.corridors.add.miner", new IntAndInt(floor,id));
			}
		}
	}

	public void Upgrade (int floor)
	{
		int grade = corridorModel.Alldatas () [floor - 1].Grade;
		// Miners are added only at exact multiples of ADD_MINER_GRADE and below grade 25.
		if (grade % MinerModel.ADD_MINER_GRADE == 0 && grade < 25) {
			int id = minerModel.MaxId (grade);
			AddMiner (floor, id);
			if (corridorModel.HaveManager (floor)) {
				// A new miner on a managed floor copies miner 1's velocity, which starts its trip
				// at the floor's current speed.
				MinerStatusData data = minerModel.FindMinerByID (floor, 1);
				ChangeVelocity (floor, id, data.curVelocity);
			}
		}
	}

	public void AddMiner (int floor, int id)
	{
		minerModel.AddMiner (floor, id);
		messenger.Post ("msg.corridors.add.miner", new IntAndInt (floor, id));
	}

	public async void MinerMove (int floor, int id)
	{
		MinerStatusData status = minerModel.FindMinerByID (floor, id);
		status.isRunning = true;
		messenger.Post ("msg.corridors.miner.move", new IntAndInt (floor, id));
		// The start time and the full restTime are recorded so ChangeVelocity can work out how
		// much of the trip is left.
		status.startTime = DateTime.Now;
		status.restTime = totalTime;
		// Velocity 1 gives 5653 ms; the int cast truncates, so velocity 3 gives 1884.
		status.millisecondsDelay = (int)(totalTime / status.curVelocity);
		await UniTask.Delay (status.millisecondsDelay, cancellationToken: status.cts.Token);
		// A cancelled trip credits nothing.
		if (!status.cts.IsCancellationRequested) {
			addCoins.Invoke (floor);
			// The manager flag is read again at the end of each trip, so removing a manager stops
			// the loop after the current trip.
			if (corridorModel.HaveManager (floor)) {
				MinerMove (floor, id);
			} else {
				status.isRunning = false;
			}
		} 
	}

	public void ChangeVelocity (int floor, float velocity, int grade)
	{
		// Applies the velocity to ids 1 through MaxId(grade).
		int maxNums = minerModel.MaxId (grade);

		for (int i = 1; i <= maxNums; i++) {
			ChangeVelocity (floor, i, velocity);
		}
	}

	private async void ChangeVelocity (int floor, int id, float velocity)
	{
		MinerStatusData status = minerModel.FindMinerByID (floor, id);
		// The acceleration message is posted before the manager check, so the UI hears it even on
		// floors without a manager.
		messenger.Post ("msg.manager.accelerate1", new IntAndFloat (floor, velocity));
		if (!corridorModel.HaveManager (floor)) {
			return;
		}
		// An idle miner simply starts a new trip at the new speed.
		if (!status.isRunning) {
			status.curVelocity = velocity;
			MinerMove (floor, id);
			return;
		}
		DateTime nowTime = DateTime.Now;
		TimeSpan timeSpan = nowTime - status.startTime;
		status.startTime = nowTime;
		status.cts.Cancel ();
		// A cancelled CancellationTokenSource cannot be reset, so a fresh one backs the new delay.
		status.cts = new System.Threading.CancellationTokenSource ();
		// The remaining work is restTime minus velocity × elapsed ms. With 5653 at velocity 1 and
		// 2000 ms gone, 3653 is left, and at velocity 2 the new delay is 1826 ms.
		status.restTime = (int)(status.restTime - status.curVelocity * timeSpan.TotalMilliseconds);
		status.curVelocity = velocity;
		status.millisecondsDelay = (int)(status.restTime / status.curVelocity);
		await UniTask.Delay (status.millisecondsDelay, cancellationToken: status.cts.Token);
		if (!status.cts.IsCancellationRequested) {
			addCoins.Invoke (floor);
			if (corridorModel.HaveManager (floor)) {
				MinerMove (floor, id);
			} else {
				status.isRunning = false;
			}
		}
	}

	public void OnMinerClick (int floor, int id)
	{
		MinerStatusData data = minerModel.FindMinerByID (floor, id);
		// Clicks during a trip are ignored, so a miner never runs two trips at once.
		if (!data.isRunning) {
			MinerMove (floor, id);
		}
	}
}
