/// <summary>
/// A character or door that stands in its place while the player talks to it.
/// </summary>
public class StehendInteragieren : Interagieren
{
}
