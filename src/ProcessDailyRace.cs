/*
 * Daily race processor: base rewards, but the fuel cost is set to zero.
 */
using UnityEngine;

public class ProcessDailyRace : ProcessBase
{
	public override RacingRevenueData CalculateRevenue(int position, S.Car car)
	{
		RacingRevenueData revenue = base.CalculateRevenue(position, car);
        revenue.fuelCost = 0;

		return revenue;
	}
}
