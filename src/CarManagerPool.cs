/// <summary>
/// Singleton car manager pool: the private constructor blocks outside creation, and getInstance
/// returns the one instance held in a nested static class field.
/// </summary>
public class CarManagerPool : BaseManagersPool
{
    /// <summary>
    /// 构造函数私有化，保证实例全局唯一。
    /// </summary>
    private CarManagerPool() { }

    /// <summary>
    /// 提供一个公开的静态方法获取实例的全局访问点。
    /// 使用内部静态类保证在高并发时延迟初始化
    /// </summary>
    /// <returns></returns>
    public static CarManagerPool getInstance()
    {
        return Holder.INSTANCE;
    }
    private static class Holder
    {
        public static CarManagerPool INSTANCE = new CarManagerPool();
    }
}
