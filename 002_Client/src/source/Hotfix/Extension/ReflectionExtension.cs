using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace ElsaFen
{
    /// <summary>
    /// 程序集与类型查找扩展
    /// </summary>
    public static class ReflectionExtension
    {
        private const BindingFlags ALL_STATIC = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;

        /// <summary>
        /// 调用程序集的入口方法：先找标记了 EntryOptions(name) 的类型中名为 name 的方法，
        /// 否则找程序集中第一个名为 name 的公共静态方法；都没有时抛出异常
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="name">方法名，如 "Main"</param>
        /// <returns>方法的返回值</returns>
        public static object InvokeMethod(this Assembly assembly, string name)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            var types = GetLoadableTypes(assembly).Where(x => !x.ContainsGenericParameters).ToArray();
            Type entryType = null;
            MethodInfo method = null;
            foreach (var type in types)
            {
                var options = type.GetCustomAttribute<EntryOptions>(false);
                if (options == null || options.mothodName != name)
                {
                    continue;
                }

                method = type.GetMethods(ALL_STATIC | BindingFlags.Instance).FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition);
                if (method != null)
                {
                    entryType = type;
                    break;
                }
            }

            if (method == null)
            {
                method = types.SelectMany(x => x.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
                    .FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition);
            }

            if (method == null)
            {
                throw new EntryPointNotFoundException($"[{assembly.GetName().Name}] no entry method: {name}");
            }

            var target = method.IsStatic ? null : Activator.CreateInstance(entryType);
            try
            {
                return method.Invoke(target, method.GetParameters().Select(GetDefaultArgument).ToArray());
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// 在已加载的程序集中按 FullName 查找类型，找不到返回 null
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="fullName"></param>
        public static Type GetTypeWithFullName(this AppDomain domain, string fullName)
        {
            if (domain == null || fullName.IsNullOrEmpty())
            {
                return null;
            }

            foreach (var assembly in domain.GetAssemblies())
            {
                var type = assembly.GetType(fullName, false);
                if (type != null)
                {
                    return type;
                }
            }

            return null;
        }

        private static Type[] GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(x => x != null).ToArray();
            }
        }

        private static object GetDefaultArgument(ParameterInfo parameter)
        {
            if (parameter.HasDefaultValue)
            {
                return parameter.DefaultValue;
            }

            var type = parameter.ParameterType;
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }

            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
