/// <summary>
/// A player slot. One and Two are 0 and 1, so adding 1 gives the binding suffix; Any stands for
/// both and is never a player of its own.
/// </summary>
public enum Players
{
    One = 0,
    Two = 1,
    Any
}
