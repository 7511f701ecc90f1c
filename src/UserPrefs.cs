public class UserPrefs
{
    public static int SelectedPlayer = 0;

    /// <summary>
    /// Booster seconds for each selectable rider, indexed by SelectedPlayer.
    /// </summary>
    public static float[] currentShieldBoostTime = { 5, 7, 10 };
    public static float[] currentSpeedBoostTime = { 5, 7, 10 };
}
