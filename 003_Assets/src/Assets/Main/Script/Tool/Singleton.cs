/*
 * Gives each class T a single shared instance, built with T's parameterless constructor on the
 * first read of Instance and returned by every later read.
 */
namespace SHOOTER.Tool
{
    /// <summary>
    /// 单例基类. Instance 第一次使用时创建.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T instance_;

        public static T Instance
        {
            get
            {
                if (instance_ == null)
                {
                    instance_ = new T();
                }
                return instance_;
            }
        }
    }
}
