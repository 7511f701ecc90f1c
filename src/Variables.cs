/// <summary>
/// Keeps the free-mode score in one static field, starting at zero.
/// </summary>
public class Variables
{
    public static int freeModeScore = 0;
}
