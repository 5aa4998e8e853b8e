/// <summary>
/// A move of a word; Board keeps a list of them.
/// </summary>
public class Move
{
}
