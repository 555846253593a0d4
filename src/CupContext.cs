/*
 * Extends the campaign node with the car class a cup covers, the collection of its race entries
 * and a visible flag. CupModel creates it and sets the class and races.
 */
using Declarations;
using EZData;

public class CupContext : CampaignNode
{
	public S.CarClass CarClass;

	private readonly Collection<RaceContext> _privateRaces = new Collection<RaceContext>(false);

	private readonly Property<bool> _privateVisibleProperty = new Property<bool>();

	public Collection<RaceContext> Races
	{
		get
		{
			return _privateRaces;
		}
	}

	public Property<bool> VisibleProperty
	{
		get
		{
			return _privateVisibleProperty;
		}
	}

	public bool Visible
	{
		get
		{
			return VisibleProperty.GetValue();
		}
		set
		{
			VisibleProperty.SetValue(value);
		}
	}
}
