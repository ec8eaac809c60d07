/// <summary>
/// Kinds the level spawn lists pick from; None, at -1, names no kind.
/// </summary>
public enum EnemyType
{
    None = -1,
    Plebby = 0,
    Flippy = 1,
    Rogy = 2,
    Knighty = 3
}
