/*
 * Keeps one shared elevator manager pool in a nested class's static field. getInstance returns it,
 * and the constructor is private.
 */
using UnityEngine;

public class ElevatorManagerPool : BaseManagersPool {
    public static ElevatorManagerPool getInstance() {
        return Holder.INSTANCE;
    }
    ElevatorManagerPool() {}

    static class Holder {
        public static ElevatorManagerPool INSTANCE = new ElevatorManagerPool();
    }
}
