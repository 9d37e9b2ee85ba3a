using System.Threading.Tasks;

namespace ElsaFen
{
    /// <summary>
    /// Task 扩展
    /// </summary>
    public static class TaskExtension
    {
        /// <summary>
        /// 完成任务(已完成时忽略)
        /// </summary>
        /// <param name="source"></param>
        public static bool Completion(this TaskCompletionSource source)
        {
            return source != null && source.TrySetResult();
        }
    }
}
