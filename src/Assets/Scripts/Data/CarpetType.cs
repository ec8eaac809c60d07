/// <summary>
/// Lists carpet kinds; None is -1, so Basic and P3 take 0 and 1.
/// </summary>
public enum CarpetType
{
    None = -1,
    Basic = 0,
    P3 = 1,
}
