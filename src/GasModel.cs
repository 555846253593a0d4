/*
 * Manages the fuel amount stored in the user profile, spending it on races and refilling one unit
 * per interval measured in server time. Init reads limits from GameplaySettings, credits whole
 * intervals that passed since the last refill, and starts a once-per-second coroutine that adds a
 * unit whenever the next refill time has passed. Changes to the amount go through the
 * CurrentGasAmount setter, which clamps, moves the refill timestamp, raises events and saves.
 * RefillTank buys a full tank with real currency.
 */
using System.Collections;
using UnityEngine;

public class GasModel : MonoBehaviour
{
	public System.Action OnChangeGas;
	public System.Action OnChangeRefillTime;
	public System.Action OnRefill;
	public System.Action OnNotEnoughGas;

	private S.SecuredInt minGas;
	private S.SecuredInt maxGas;
	private S.SecuredInt secondsToRefillOneGas;

	private bool isTutorialFill;

	public bool IsTutorialFill
	{
		get
		{
			return isTutorialFill;
		}

		set
		{
			isTutorialFill = value;
		}
	}

	public S.SecuredInt MaxGas
	{
		get { return maxGas;}
		set { maxGas = value;}
	}
	private S.SecuredInt MinGas
	{
		get { return minGas; }
		set { minGas = value;}
	}
	public int SecondsToRefillOneGas
	{
		get { return secondsToRefillOneGas.val; }
		set { secondsToRefillOneGas.val = value; }
	}

	#region MODIFIED METHODS

	public S.SecuredInt CurrentGasAmount
	{
		get { return Global.Server.UserProfile.player.Fuel; }
		set 
		{
			// Clamped to MinGas..MaxGas, so adding at a full tank is a no-op and the setter
			// returns without saving or moving the timestamp.
			int newGasAmount = Mathf.Clamp(value.val, MinGas.val, MaxGas.val);
			if (newGasAmount != CurrentGasAmount)
			{
                // While the tank is full the timestamp is not advanced, so leaving full restarts
                // the clock and the first unit comes back one interval after this spend.
                if (IsSpentFirstGasPortion(CurrentGasAmount, newGasAmount))
				{
					LastFuelRefillDateTime = Global.Server.ServerTime;
				}

				// Any increase, from a timer tick or a purchase, restarts the interval so the next
				// unit arrives one full interval later.
				if (newGasAmount > CurrentGasAmount)
				{
					LastFuelRefillDateTime = Global.Server.ServerTime;
					ActionsUtil.TryCall(OnRefill);
				}

				if (newGasAmount != CurrentGasAmount)
				{
					Global.Server.UserProfile.player.Fuel.val = newGasAmount;
					ActionsUtil.TryCall(OnChangeGas);
				}
				
				Global.Server.Save();
			}
        }
	}

	public bool IsGasEnough()
	{
		return CurrentGasAmount > 0;
	}

	public void SpentGas(int amount)
	{
		// A spend larger than the current amount is ignored entirely rather than partially
		// applied.
		if (CurrentGasAmount >= amount)
		{
			CurrentGasAmount -= amount;
		}
	}

	private bool IsSpentFirstGasPortion(S.SecuredInt oldGasValue, int newGasValue)
	{
		return oldGasValue == MaxGas && newGasValue < MaxGas;
    }

    private System.DateTime NextFuelRefillDateTime
	{
		get { return LastFuelRefillDateTime + System.TimeSpan.FromSeconds(SecondsToRefillOneGas); }
	}

	public System.TimeSpan TimeToNextRefill
	{
		get{ return NextFuelRefillDateTime - Global.Server.ServerTime; }
	}

	public System.TimeSpan TimeToFullTank
	{
		get
		{
			// The minus one accounts for the unit TimeToNextRefill already covers, e.g. max 10,
			// current 7, 300 s interval: 2 more units need 600 s on top of the time to the next
			// refill.
			int gasRequired = (MaxGas - CurrentGasAmount - 1).val;
			int secondsRequired = Mathf.Max(gasRequired, 0) * SecondsToRefillOneGas;
			return TimeToNextRefill + System.TimeSpan.FromSeconds(secondsRequired);
		}
	}

	private long LastFuelRefillTimestamp
	{
		get { return Global.Server.UserProfile.player.lastFuelRefillTimestamp; }
		set { Global.Server.UserProfile.player.lastFuelRefillTimestamp = value; }
	}

	private System.DateTime LastFuelRefillDateTime
	{
		get { return TimeUtils.ConvertFromUnixTimestamp(LastFuelRefillTimestamp); }
		set { LastFuelRefillTimestamp = TimeUtils.ConvertToUnixTimestamp(value); }
	}

	public System.TimeSpan TimeFromLastRefill
	{
		get
		{
			return Global.Server.ServerTime - LastFuelRefillDateTime;
		}
	}

	public void RefillTank()
	{
		// The tank fills only when the spend succeeds; the tutorial flag is cleared so later
		// refills are charged.
		if (Global.MoneySystem.SpendReal(GetRefillCost()))
        {
            IsTutorialFill = false;
            Global.UserProfile.player.isFuelWasRefilled = true;
            CurrentGasAmount = MaxGas;
            GameStatistics.GasPurchase();
		}
	}

	public int GetRefillCost()
	{
        // One real currency unit per missing unit, e.g. max 10 and current 4 costs 6; a tutorial
        // fill costs 0.
        return (isTutorialFill) ? 0 : (MaxGas - CurrentGasAmount).val * 1;
	}

	public void OnStartRaceWithoutGas()
	{
		// Before any tank purchase the gas tutorial is shown instead of raising OnNotEnoughGas.
		if (!Global.UserProfile.player.isFuelWasRefilled)
		{
			Global.TutorialManager.ShowGasTutorial();
		}
		else
		{
			ActionsUtil.TryCall(OnNotEnoughGas);
		}
	}

	#endregion

	#region INIT

	private void Start()
	{
		Global.CallAfterInit(Init);
	}

	private void Init()
	{
		//DEBUG
		DebugConsole.RegisterCommand("set_gas", SetGas);

		minGas = new S.SecuredInt(0);
		maxGas = new S.SecuredInt(GameplaySettings.maxGas);
		secondsToRefillOneGas = new S.SecuredInt(GameplaySettings.secondsToRefillOneGas);

		// A zero timestamp means no refill has been recorded, so the player starts with a full
		// tank.
		if (LastFuelRefillTimestamp == 0)
		{
			CurrentGasAmount = MaxGas;
			LastFuelRefillDateTime = Global.Server.ServerTime;

		}
		else
		{
			// Integer division counts whole elapsed intervals, e.g. 1000 s with a 300 s interval
			// gives 3 units; the timestamp moves forward 900 s before the units are added through
			// the clamping setter.
			long refilledPortions = (long) TimeFromLastRefill.TotalSeconds / SecondsToRefillOneGas;
			LastFuelRefillDateTime += System.TimeSpan.FromSeconds(SecondsToRefillOneGas * refilledPortions);

			CurrentGasAmount += (int)refilledPortions;
		}

		StartCoroutine(UpdateTime());
	}

	#endregion

	#region DEBUG
	private object SetGas(params string[] gas_value)
	{
		CurrentGasAmount.val = int.Parse(gas_value[1]);
		return "gas changed";
	}
	#endregion


	private IEnumerator UpdateTime()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);

			// A non-positive remaining time means the interval has elapsed; at full tank the
			// increment is clamped away and this check repeats each second until gas is spent.
			if (TimeToNextRefill.TotalSeconds <= 0)
			{
				CurrentGasAmount++;
			}

			ActionsUtil.TryCall(OnChangeRefillTime);
		}
	}

	public void OnRaceStart()
	{
		// Daily and tutorial races are free; every other mode spends the configured amount, if
		// enough gas is available.
		if (Global.instance.mode != RacingMode.DAILY_RACE &&
		    Global.instance.mode != RacingMode.TUTORIAL_RACE)
		{
			SpentGas(GameplaySettings.gasRequireForRace);
		}
	}
}
