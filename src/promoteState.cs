/// <summary>
/// Whether the double-delivery promotion is being watched; IsLooking doubles the delivery.
/// </summary>
public enum promoteState
{
    IsLooking = 2,
    NoLooking
}
