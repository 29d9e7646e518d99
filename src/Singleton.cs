/// <summary>
/// A sealed type over SingletonBase; its private constructor prevents construction from outside.
/// </summary>
public sealed class Singleton : DallaVo.SingletonBase<Singleton>
{
    private Singleton()
    {
    }
}
