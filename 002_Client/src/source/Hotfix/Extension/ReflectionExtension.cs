/*
 * Finds and runs an assembly entry method by name, or finds a loaded type by full name. Both
 * search by reflection over every type or loaded assembly and take the first match.
 */
using System;
using System.Linq;
using System.Reflection;

namespace ElsaFen
{
    /// <summary>
    /// 程序集与类型查找扩展
    /// </summary>
    public static class ReflectionExtension
    {
        /// <summary>
        /// 调用程序集的入口方法：先找标记了 EntryOptions(name) 的类型中名为 name 的静态方法，
        /// 否则找程序集中第一个名为 name 的公共静态方法；都没有时抛出异常
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="name">方法名，如 "Main"</param>
        public static object InvokeMethod(this Assembly assembly, string name)
        {
            // The attributed branch accepts non-public static methods. The fallback takes only
            // public static methods declared on the type itself. Both require a parameterless
            // method.
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            var types = assembly.GetTypes();
            // assembly.GetTypes can throw ReflectionTypeLoadException when some types fail to
            // load. The attribute lookup does not consider inherited attributes.
            var method = types.Where(x => x.GetCustomAttribute<EntryOptions>(false)?.mothodName == name)
                .Select(x => x.GetMethod(name, flags, null, Type.EmptyTypes, null))
                .FirstOrDefault(x => x != null)
                ?? types.Select(x => x.GetMethod(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null))
                .FirstOrDefault(x => x != null);
            if (method == null)
            {
                throw new EntryPointNotFoundException($"[{assembly.GetName().Name}] no entry method: {name}");
            }
            // Returns the method's return value, or null for void. Exceptions thrown inside arrive
            // wrapped in TargetInvocationException.
            return method.Invoke(null, null);
        }

        /// <summary>
        /// 在已加载的程序集中按 FullName 查找类型，找不到返回 null
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="fullName"></param>
        public static Type GetTypeWithFullName(this AppDomain domain, string fullName)
        {
            // When several assemblies define the name, the first in GetAssemblies order wins.
            // Passing false makes a miss return null instead of throwing.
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
    }
}
