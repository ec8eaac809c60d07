public enum CarpetType
{
    None = -1,
    Basic = 0,
}
