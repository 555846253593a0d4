/*
 * A serialized card row that builds its prize behaviour by type name in Init. Process, GetInfo,
 * GetText and IsValid forward to that object, so Init must run first, with prizeType set.
 */
using System;

[Serializable]
public class CardsData
{
	private CardPrizeBase dispatcher = null;
	public PRIZE_ID prizeId;
	public string iconName;
	public string iconColor;
	public float weight;
	public int id;
	public int realPrize;
	public float ingameCoeff;
	public int ingamePrize;
	public int gasPrize;
	public int nitroAmount;
	public int durability;
	public string prizeType;
	public bool isExclusive = false;
	public CARD_TYPE cardType;

	public CardsData()
	{
		
	}

	public void Init()
	{
		if (dispatcher == null && prizeType != null) {
			// prizeType must be a type name that Type.GetType can resolve; the created object gets
			// this row as its data.
			dispatcher = Activator.CreateInstance(Type.GetType(prizeType)) as CardPrizeBase;
			dispatcher.SetData(this);
		}
	}

	public void Process()
	{
		dispatcher.Process();
	}

	public string GetInfo()
	{
		return dispatcher.GetInfo ();
	}

	public string GetText()
	{
		return dispatcher.GetText ();
	}

	public bool IsValid ()
	{
		return dispatcher.IsValid ();
	}

}
