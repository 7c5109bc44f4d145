/// <summary>
/// 普通类单例：第一次取 Instance 时创建
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // The instance is created on the first Instance read and never replaced. There is
                // no locking, so first access should happen on one thread.
                instance = new T();
            }
            return instance;
        }
    }
}
