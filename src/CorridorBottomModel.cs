/// <summary>
/// Tracks the floor the next corridor would take and its price. The constructor stores the current
/// floor and then calls UpgradeData, which moves to the following floor and recomputes both costs.
/// Coins cost 10, 1000 and 30000 for floors 1 to 3, then 30000 × 20^(floor − 3), so floor 5 costs
/// 30000 × 400 = 12,000,000. Cash is always 10.
/// </summary>
public class CorridorBottomModel
{
    private CorridorBottomData data;

    public CorridorBottomModel(int curFloor)
    {
        InitData(curFloor);
    }

    private void InitData(int curFloor) 
    {
        data = new CorridorBottomData();
        data.Floor = curFloor;
        UpgradeData();
    }

    public void UpgradeData()
    {
        data.Floor ++ ;
        data.CostCash = CalculateCostCash();
        data.CostCoin = CalculateCostCoins();
    }

    public int Floor { 
        get => data.Floor;
        set => data.Floor = value;
        
    }
    public long CostCash { get => data.CostCash;}
    public BigDecimal CostCoin { get => data.CostCoin;}

    private BigDecimal CalculateCostCoins()
    {
        int floor = data.Floor;
        if (floor == 1)
        {
            return 10;
        }
        else if (floor == 2)
        {
            return 1000;
        }
        else if (floor == 3)
        {
            return 30000;
        }
        else
        {
            BigDecimal cost = 30000;
            return BigDecimal.Pow(20, floor - 3) * cost;
        }
    }
    private long CalculateCostCash()
    {
        return 10;
    }
}
