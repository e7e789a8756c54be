/// <summary>
/// Manager slot types that are not a corridor index; every car message uses CAR_TYPE.
/// </summary>
public enum ManagerType
{
    CAR_TYPE = -2
}
