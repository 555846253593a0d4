	/// <summary>
	/// Contract that turns a race position and a car into revenue data.
	/// </summary>
	public interface IProcessRace
	{
		RacingRevenueData CalculateRevenue(int position, S.Car car);
	}
