/*
 * Creates one shared T the first time instance is read and returns that same object afterward. The
 * null check takes no lock.
 */
namespace ElsaFen
{
    public abstract class Singleton<T> where T : class, new()
    {
        static T _instance;

        private static T Instantiate()
        {
            return new T();
        }

        public static T instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }

                return _instance;
            }
        }
    }

}
