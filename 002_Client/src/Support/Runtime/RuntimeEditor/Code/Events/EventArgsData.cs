/*
 * Base for event payloads that carry a name and a value. They are built through the static Create,
 * which instantiates T with Activator and passes any data to Initialize for the subclass to
 * interpret.
 */
using System;

namespace ElsaFen.Event
{
    /// <summary>
    /// 可重复使用的数据类
    /// 如果EventArgsData<T>的语法使用T作为参数，主要是为了防止出现使用父类与子类出现相互污染的类型问题，所以采用泛型，也可以写一个字段参数；
    /// 在子类定义时，采用指定名称Code<Code>的方式，确保要是父类升级了，子类可以提示是否父类满足子类格式要求，当然Code不是子类名称，而是自定义标识，
    /// 手动设置方便重载子类而使用的标识用于注册。不过，有时这样的语法较难阅读，也可以简便写成:Code<Code2>，例子展示；
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class EventArgsData<T> : IDisposable where T : EventArgsData<T>
    {
        /// <summary>
        /// 事件名称当自己用于方便监听更新事件
        /// </summary>
        public string name { get; protected set; }

        /// <summary>
        /// 事件数据
        /// </summary>
        public object value { get; protected set; }

        //释放方法
        public virtual void Dispose()
        {
            // Resets name and value so the instance holds no data afterwards.
            this.name = string.Empty;
            this.value = null;
            GC.SuppressFinalize(this);
        }

        protected EventArgsData() { }
        public virtual void Initialize(params object[] dataList) { }

        public static T Create(params object[] dataList)
        {
            var args = Activator.CreateInstance<T>();
            // With null or no data, Initialize is skipped and the new instance keeps a null name
            // and value.
            if (dataList == null ||dataList .Length==0)
            {
                return args;
            }

            args.Initialize(dataList);  //传递数据
            return args;
        }
    }
}
