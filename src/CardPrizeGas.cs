/// <summary>
/// A card prize that adds data.gasPrize fuel; it is offered only while the current gas is below the
/// maximum.
/// </summary>
public class CardPrizeGas : CardPrizeBase
{
	public CardPrizeGas ()
	{

	}

	public override void Process ()
	{
		Global.GasModel.CurrentGasAmount += data.gasPrize;
		GameStatistics.OnCardActivated ("Fuel", data.gasPrize);
	}

	public override string GetInfo ()
	{
		return data.gasPrize.ToString ();
	}

	public override string GetText ()
	{
		return string.Format (UIHelper.GetLocal ("UI_CARD_INFO_GAS"), data.gasPrize);
	}

	public override bool IsValid ()
	{
		return (Global.GasModel.CurrentGasAmount < Global.GasModel.MaxGas);
	}
}
