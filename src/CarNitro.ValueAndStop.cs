public partial class CarNitro
{
	/// <summary>
	/// Sets the charge of the tank and reports it as a share of the full tank.
	/// </summary>
	private void SetNitroValue(float value)
	{
		this.nitroStorage = value;
		if (this.onNitroValueChanged != null)
		{
			this.onNitroValueChanged(this.GetCurrentValueAbsolute());
		}
	}

	/// <summary>
	/// Ends a boost. Regeneration waits cooldownBeforeRegen after an emptied tank, cooldownTax
	/// after a boost cut short. The owner of the car switches the boost off on every client.
	/// </summary>
	private void ProcessNitroStop(bool isEmpty)
	{
		this.coolDownTime = (!isEmpty) ? this.cooldownTax : this.cooldownBeforeRegen;
		if (this.onNitroOffLocal != null)
		{
			this.onNitroOffLocal(this.nitroStorage);
		}
		if (base.photonView.isMine)
		{
			base.photonView.UniversalRPC("NitroOff", this, PhotonTargets.All);
		}
	}
}
