/*
 * Persisted elevator record: Guid identity, level, tier, loaded gold, and its ElevatorState
 * together with the time that state last changed.
 */
using System;

public interface IElevatorSavegame
    {
        Guid Id { get; set; }
        int Level { get; set; }
        long CurrentGoldLoaded { get; set; }
        ElevatorState ElevatorState { get; set; }
        DateTimeOffset StateLastChanged { get; set; }
        int CurrentTier { get; set; }
    }
