/// <summary>
/// Fine della demo: torna al menu come GameOver.
/// </summary>
public class EndDemo : GameOver
{
}
