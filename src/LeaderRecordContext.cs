/*
 * Holds one leaderboard row as bindable values, each a getter and setter over its own Property
 * object. The explicit conversion from a server row is how LeaderModel builds every row: it copies
 * the fields and turns the race time into display text.
 */
using EZData;
using S;
using UnityEngine;

public class LeaderRecordContext : Context
{
    /// <summary>
    /// Set from the server rank by the conversion; LeaderModel overwrites it with the list position
    /// for rows in a top list.
    /// </summary>
    public int RowNumber
    {
        get => RowNumberProperty.GetValue();
        set => RowNumberProperty.SetValue(value);
    }

    public Property<int> RowNumberProperty { get; } = new Property<int>();

    /// <summary>
    /// Starts as the server player id and is replaced by a clamped display name once the social
    /// lookup returns.
    /// </summary>
    public string PlayerId
    {
        get => PlayerIdProperty.GetValue();
        set => PlayerIdProperty.SetValue(value);
    }

    public Property<string> PlayerIdProperty { get; } = new Property<string>();

    public CarModel Car
    {
        get => CarProperty.GetValue();
        set => CarProperty.SetValue(value);
    }

    public Property<CarModel> CarProperty { get; } = new Property<CarModel>();

    public int Exp
    {
        get => ExpProperty.GetValue();
        set => ExpProperty.SetValue(value);
    }

    public Property<int> ExpProperty { get; } = new Property<int>();
    
    public int Level
    {
        get => LevelProperty.GetValue();
        set => LevelProperty.SetValue(value);
    }

    public Property<int> LevelProperty { get; } = new Property<int>();
    
    public int Ingame
    {
        get => IngameProperty.GetValue();
        set => IngameProperty.SetValue(value);
    }

    public Property<int> IngameProperty { get; } = new Property<int>();
    
    public int Real
    {
        get => RealProperty.GetValue();
        set => RealProperty.SetValue(value);
    }

    public Property<int> RealProperty { get; } = new Property<int>();
    
    public float Time
    {
        get => TimeProperty.GetValue();
        set => TimeProperty.SetValue(value);
    }

    public Property<float> TimeProperty { get; } = new Property<float>();
    
    /// <summary>
    /// The conversion does not fill this; LeaderModel sets it from the place-based season prize.
    /// </summary>
    public int Revenue
    {
        get => RevenueProperty.GetValue();
        set => RevenueProperty.SetValue(value);
    }

    public Property<int> RevenueProperty { get; } = new Property<int>();
    
    public string FormattedTime
    {
        get => FormattedTimeProperty.GetValue();
        set => FormattedTimeProperty.SetValue(value);
    }

    public Property<string> FormattedTimeProperty { get; } = new Property<string>();
    
    /// <summary>
    /// Profile address, formed by appending the player id to a fixed prefix in the conversion.
    /// </summary>
    public string Hyperlink
    {
        get => HyperlinkProperty.GetValue();
        set => HyperlinkProperty.SetValue(value);
    }

    public Property<string> HyperlinkProperty { get; } = new Property<string>();

    public static explicit operator LeaderRecordContext(ResponseExpTopRow data)
    {
        // Seconds are rounded to whole milliseconds before the TimeSpan is built.
        var t = new System.TimeSpan(0, 0, 0, 0, Mathf.RoundToInt(data.time*1000));
        // Gives minutes, two-digit seconds, then hundredths cut from the milliseconds: 83.456 s
        // gives 456 ms, (int)45.6 = 45, and the text 1:23.45.
        string timeInTable = string.Format ("{0}:{1:D2}.{2:D2}",t.Minutes, t.Seconds, (int)(t.Milliseconds / 1000f * 100f));
        
        return new LeaderRecordContext()
        {
            Car = (CarModel) data.car,
            Exp = data.exp,
            Ingame = data.ingame,
            Level = data.level,
            PlayerId = data.playerId,
            Real = data.real,
            Time = data.time,
            FormattedTime = timeInTable,
            RowNumber = data.rank,
            Hyperlink = "http://vk.com/id" + data.playerId,
        };
    }
}
