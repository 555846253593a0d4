using UnityEngine;

/// <summary>
/// Fixed tuning values for matchmaking, damage, economy and car handling.
/// </summary>
public static class GameplaySettings
{
    // Matchmaking ------------------------------
    public const int MAX_TRACK_COUNT_FOR_AVERAGE_RESULTS = 5;
    public const float MAX_TRACK_TIME_DIFF = 0.33f;
    public const int ADD_TIME_DIFF_MSEC = 2000;
    public const int MINUS_TIME_DIFF_MSEC = -1000;
    public const int QUICK_RACE_OPPONENTS = 6;
    public const int MAX_RACERS = 4;

    // Damage
    public static readonly int[] damageThreshold = { 100, 66, 33, 0 }; //%
    public static readonly float[] damageCarAffect = { 1f, 0.95f, 0.9f, 0.85f }; //ratio
    public const float carDamagePerTrackMin = 40f;  // Damage per track (%)
    public const float carDamagePerTrackMax = 80f;  // Damage per track (%)
    public const float secondsToRepairUnit = 1.0f; // Time for 1% damage
    public const int costToRepairUnit = 1; // Ingame cost per repair 1% of damage
    public const int instantRepairCost = 1; // Real cost per repair 1% of damage

    // Miscellaneous -----------------
    public const float carSellPriceCut = 0.3f; // 30%
    /// <summary>
    /// At this rate, 400 in-game currency corresponds to 2 real.
    /// </summary>
    public const float ingame2realRate = 200f; // 200-ingame currency per 1-real
    public const int gasRequireForRace = 1; // Gas required per race - 1 unit
    public const int gasUnitCost = 1;   // 1 ingame currency per 1-gas unit
    /// <summary>
    /// Refilling an empty tank of maxGas (6) takes 6 × 1200 = 7200 seconds, or two hours.
    /// </summary>
    public const int secondsToRefillOneGas = 1200;  // Seconds to refill 1 gas unit
    public const int maxGas = 6; // Max Gas
    public const int fastDeliverPrice = 2;  // 2 Real price for quick delivery
    public const int garageSlotPrice = 30;  // 30 real price for new garage slot
    public const int maxMoneyItemsSumPerRace = 150; // Available prize sum can get per race
    /// <summary>
    /// Parallel to visualMoneyPrizeAffect, and both arrays must keep the same length. Each
    /// threshold in the first array pairs with the ratio at the same index in the second.
    /// </summary>
    public static readonly int[] visualMoneyPrizeThreshold = { 100, 50, 25, 5, 0 };     // Part of max prize he can get from pickups during race
    public static readonly float[] visualMoneyPrizeAffect = { 0.5f, 0.3f, 0.2f, 0.1f, 0f };     // Кол-во приза при угоне

    // Car Controller ----------------
    public const float diffBetweenMinMaxSteerAngle = 7;     // Difference between steering angle at highest speed and 0 (7 degrees)
    public const float steerSpeedFallOff = 0.1f;    // how slow steering reduces with speed  (0.45-0.15 hard 0.15-0.05 soft)
    public const float maxTorqueCurveVal = 4.3f;        // Maximum torque's value at 0 speed
    public const float fallOffTorqueCurveVal = 0.08f;   // Fall off torque val over speed (how quick [sec] wheels reach their max rotation speed)
    public static readonly float[] nitroStorageRestrictPerLevel = { 1f, 1f, 1f, 1f };
    public const float maxSteeringAngle = 15; // maximum steering angle (в градусах)

    // Ratings -----------------------

    // New Player/Cold Start
    public const float firstRaceCarBonus = 2f;
    public const int minPlaceToEarnXpBonus = 1; // minimum place to get bonus XP

    // Level
    public const int realForLevelUp = 0;
    public const int fuelForLevelUp = 0;

    public const float openCardAwaitTime = 0.15f;
    public const int minutesBankOfferActive = 180;

    // Rating
    public const float maxVisualValue = 100;    // Maximum value for visual stats

    // PVP Only
    public const float chanceToMatchmakeWithLowerClass = 0.05f;

    public static float botTechUpgrageInstallChance = 0.75f;
}
