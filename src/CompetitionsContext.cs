/*
 * The root binding context, holding the list of competition tiers, each with its own modes.
 */
using EZData;

public class CompetitionsContext : Context
{
	private readonly Collection<CompetitionTierContext> _privateTiers = new Collection<CompetitionTierContext>(false);
	public Collection<CompetitionTierContext> Tiers {
		get {
			return _privateTiers;
		}
	}
}
