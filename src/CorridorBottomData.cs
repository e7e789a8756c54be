/// <summary>
/// Holds the floor number and the cash and coin prices for the next corridor; a new instance starts
/// at floor 1 with both prices at 10.
/// </summary>
public class CorridorBottomData
{
    private int floor;
    private long costCash;
    private BigDecimal costCoins;
    public CorridorBottomData()
    {
        floor = 1;
        costCash = 10;
        costCoins = new BigDecimal(10L);
    }
    public int Floor { get => floor; set => floor = value; }
    public long CostCash { get => costCash; set => costCash = value; }
    public BigDecimal CostCoin { get => costCoins; set => costCoins = value; }
}
