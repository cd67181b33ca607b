/// <summary>
/// Uses the AiMotion behaviour unchanged, adding no members of its own.
/// </summary>
public class RocketJunkieMotion : AiMotion
{
}
