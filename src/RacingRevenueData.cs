/// <summary>
/// Holds one race's rewards: MoneyTotal adds base money to the first-play, tuning, class and
/// collected bonuses, and ExpTotal adds base experience to the first-play and car-model bonuses.
/// </summary>
public class RacingRevenueData
{
    public int money;
    public int moneyFirstPlayBonus;
    public int moneyTuningBonus;
    public int moneyCollected;
    public int moneyClassBonus;
    public int exp;
    public int expByCarModelBonus;
    public int expFirstPlayBonus;
    public int fuelCost;
    public int stars;

    public int MoneyTotal
    {
        get { return money + moneyFirstPlayBonus + moneyTuningBonus + moneyClassBonus + moneyCollected; }
    }
    public int ExpTotal
    {
        get { return exp + expFirstPlayBonus + expByCarModelBonus; }
    }
}
