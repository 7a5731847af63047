/// <summary>
/// Creates one T with its parameterless constructor on the first read of Instance and returns that
/// same object afterwards.
/// </summary>
public class SingletonBase<T> where T : new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
