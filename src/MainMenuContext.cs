/*
 * Root binding context of the main menu. It holds one child context per menu section, plus
 * campaign stars and cups. Each child sits in a VariableContext and is reached through a property
 * that reads or replaces the wrapped value. The constructor records itself in a static field and
 * creates every child. MainMenuViewModel.Awake relies on this, so that LeaderModel and the other
 * models find their sections ready.
 */
using EZData;
using UnityEngine;

public class MainMenuContext : Context
{
    /// <summary>
    /// Points at the most recently constructed context; each new construction overwrites it.
    /// </summary>
    public static MainMenuContext instance;
    
    public MainMenuContext()
    {
        // The wrapper fields are created by their initializers before this body runs, so these
        // setters fill wrappers that already exist.
        instance = this;
        Bank = new BankContext();
        Header = new HeaderContext();
        TechUpgrades = new TechUpgradesContext();
        Options = new OptionsContext();
        Leaders = new LeaderContext();
        News = new NewsContext();
        Competitions = new CompetitionsContext();
        NitroConsumable = new NitroConsumableContext();
    }

    public readonly VariableContext<BankContext> BankEzVariableContext = new VariableContext<BankContext>(null);

    public BankContext Bank
    {
        get => BankEzVariableContext.Value;
        set => BankEzVariableContext.Value = value;
    }

    public readonly VariableContext<HeaderContext> HeaderEzVariableContext = new VariableContext<HeaderContext>(null);

    public HeaderContext Header
    {
        get => HeaderEzVariableContext.Value;
        set => HeaderEzVariableContext.Value = value;
    }

    public readonly VariableContext<TechUpgradesContext> TechUpgradesEzVariableContext = new VariableContext<TechUpgradesContext>(null);

    public TechUpgradesContext TechUpgrades
    {
        get => TechUpgradesEzVariableContext.Value;
        set => TechUpgradesEzVariableContext.Value = value;
    }
    
    public readonly VariableContext<OptionsContext> OptionsEzVariableContext = new VariableContext<OptionsContext>(null);

    public OptionsContext Options
    {
        get => OptionsEzVariableContext.Value;
        set => OptionsEzVariableContext.Value = value;
    }
    
    public readonly VariableContext<LeaderContext> LeadersEzVariableContext = new VariableContext<LeaderContext>(null);

    public LeaderContext Leaders
    {
        get => LeadersEzVariableContext.Value;
        set => LeadersEzVariableContext.Value = value;
    }
    
    public readonly VariableContext<NewsContext> NewsEzVariableContext = new VariableContext<NewsContext>(null);

    public NewsContext News
    {
        get => NewsEzVariableContext.Value;
        set => NewsEzVariableContext.Value = value;
    }
    
    public readonly VariableContext<CompetitionsContext> CompetitionsEzVariableContext = new VariableContext<CompetitionsContext>(null);

    public CompetitionsContext Competitions
    {
        get => CompetitionsEzVariableContext.Value;
        set => CompetitionsEzVariableContext.Value = value;
    }
    
    
    public readonly VariableContext<NitroConsumableContext> NitroConsumableEzVariableContext = new VariableContext<NitroConsumableContext>(null);

    public NitroConsumableContext NitroConsumable
    {
        get => NitroConsumableEzVariableContext.Value;
        set => NitroConsumableEzVariableContext.Value = value;
    }
    
    public int Stars
    {
        get => StarsProperty.GetValue();
        set => StarsProperty.SetValue(value);
    }

    public Property<int> StarsProperty { get; } = new Property<int>();
    /// <summary>
    /// List of campaign cups; CurrentCup is a separate slot that starts null.
    /// </summary>
    public Collection<CupContext> CampaignCups { get; } = new Collection<CupContext>(false);

    public readonly VariableContext<CupContext> CurrentCupEzVariableContext = new VariableContext<CupContext>(null);

    public CupContext CurrentCup
    {
        get => CurrentCupEzVariableContext.Value;
        set => CurrentCupEzVariableContext.Value = value;
    }
}
