/// <summary>
/// Gives madman enemies their own vitals type, keeping AiVitals behavior unchanged.
/// </summary>
public class MadmanVitals : AiVitals
{
}
