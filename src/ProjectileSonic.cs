/// <summary>
/// Overrides only call the base, so it behaves as a plain Projectile.
/// </summary>
public class ProjectileSonic : Projectile
{
    public override void PostEnable()
    {
        base.PostEnable();
    }

    public override void Fly()
    {
        base.Fly();
    }
}
