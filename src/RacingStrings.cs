/// <summary>
/// Содержит строки, разные для разных проектов, реализует единый интерфейс доступа
/// </summary>
public static class RacingStrings
{
    /// <summary>
    /// Строка, как-то связанная с первой игрой
    /// </summary>
    public static string FirstPlayBonusString
    {
        // Coloured NGUI label text for the multiplier value 2, printed with no decimals as "x2".
        get { return string.Format("[c8faa5]x{0:F0}[-]", 2f);}
    }
}
