using System;

namespace ElsaFen
{
    /// <summary>
    /// 调度任务，每帧执行直到完成
    /// </summary>
    public interface ISchedule : IDisposable
    {
        /// <summary>
        /// 是否已完成(或已取消)
        /// </summary>
        bool isCompletion { get; }

        /// <summary>
        /// 每帧执行
        /// </summary>
        void Execute();

        /// <summary>
        /// 重新开始
        /// </summary>
        void Restart();
    }
}
