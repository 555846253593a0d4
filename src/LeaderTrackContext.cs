/*
 * Bindable entry for one race track in the leaderboard list. It holds a localized name, an icon
 * name, an id that LeaderModel sends as the track name, and a Selected flag.
 */
using EZData;

public class LeaderTrackContext : Context
{
    public string Name
    {
        get => NameProperty.GetValue();
        set => NameProperty.SetValue(value);
    }

    public Property<string> NameProperty { get; } = new Property<string>();

    public string Icon
    {
        get => IconProperty.GetValue();
        set => IconProperty.SetValue(value);
    }

    public Property<string> IconProperty { get; } = new Property<string>();

    public string Id
    {
        get => IdProperty.GetValue();
        set => IdProperty.SetValue(value);
    }

    public Property<string> IdProperty { get; } = new Property<string>();
    
    /// <summary>
    /// LeaderModel sets this so that only the list's selected entry is true.
    /// </summary>
    public bool Selected
    {
        get => SelectedProperty.GetValue();
        set => SelectedProperty.SetValue(value);
    }

    public Property<bool> SelectedProperty { get; } = new Property<bool>();
}
