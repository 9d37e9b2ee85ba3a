/*
 * A string-keyed bag of values of any type. Each key can be set only once, reads cast to the
 * caller's type, and Dispose empties it.
 */
using System;
using System.Collections.Generic;

namespace ElsaFen
{
    public class QueryDataList : IDisposable
    {
        private Dictionary<string, object> map = new Dictionary<string, object>();

        public void SetData(string key, object value)
        {
            if (map.ContainsKey(key))
            {
                throw new Exception("the key is already exist");
            }
            map.Add(key, value);
        }

        public T GetData<T>(string key)
        {
            if (map.TryGetValue(key, out object value))
            {
                // Throws InvalidCastException if the stored value is not a T. A missing key
                // returns default(T).
                return (T)value;
            }
            return default;
        }

        public void Dispose()
        {
            map.Clear();
            GC.SuppressFinalize(this);
        }
    }
}
