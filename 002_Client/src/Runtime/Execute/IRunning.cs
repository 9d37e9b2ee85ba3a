using System;

namespace ElsaFen.Execute
{
    /// <summary>
    /// 可运行的任务，由 RunnableManager 按名字管理
    /// </summary>
    public interface IRunning : IDisposable
    {
        /// <summary>
        /// 任务名字(RunnableManager 的键)
        /// </summary>
        string name { get; set; }
    }
}
