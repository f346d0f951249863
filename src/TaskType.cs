/// <summary>
/// Mission kinds; the tests build one mission of each by casting 0, 1 and 2.
/// </summary>
public enum TaskType
{
    KillPeacefulAnimal,
    KillPredator,
    KillBoss
}
