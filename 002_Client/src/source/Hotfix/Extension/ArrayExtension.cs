namespace ElsaFen
{
    /// <summary>
    /// 参数数组扩展
    /// </summary>
    public static class ArrayExtension
    {
        /// <summary>
        /// 取出参数：index 小于 0 时取第一个类型为 T 的元素，否则取该下标的元素(不是 T 时返回默认值)
        /// </summary>
        /// <param name="args"></param>
        /// <param name="index"></param>
        public static T GetAndCast<T>(this object[] args, int index = -1)
        {
            if (args == null)
            {
                return default;
            }

            if (index < 0)
            {
                foreach (var arg in args)
                {
                    if (arg is T value)
                    {
                        return value;
                    }
                }

                return default;
            }

            return index < args.Length && args[index] is T result ? result : default;
        }

        /// <summary>
        /// 取出该下标的元素，不存在或不是 T 时返回 defaultValue
        /// </summary>
        /// <param name="args"></param>
        /// <param name="index"></param>
        /// <param name="defaultValue"></param>
        public static T CastOrDefault<T>(this object[] args, int index, T defaultValue = default)
        {
            if (args != null && index >= 0 && index < args.Length && args[index] is T value)
            {
                return value;
            }

            return defaultValue;
        }
    }
}
