/*
 * Attribute that stores a method name, given at construction, in an internal field.
 */
using System;

namespace ElsaFen
{
    /// <summary>
    /// Entry 节点特性
    /// </summary>
    public sealed class EntryOptions : Attribute
    {
        internal string mothodName;
        public EntryOptions(string methodName)
        {
            this.mothodName = methodName;
        }
    }
}
