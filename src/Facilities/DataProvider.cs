using System;
using System.Collections.Generic;

namespace IxsaZo.Portal.Facilities
{
    /// <summary>
    /// Keeps a value under a name and a key for the life of the process: Get gives what was
    /// inserted under the same name and key, else null.
    /// </summary>
    public class DataProvider : IDisposable
    {
        private static Dictionary<string, object> store = new Dictionary<string, object>();
        private string storeKey;

        public DataProvider(string name, string key)
        {
            storeKey = name + "\u0001" + key;
        }

        public object Get()
        {
            lock (store)
            {
                object value;
                return store.TryGetValue(storeKey, out value) ? value : null;
            }
        }

        public void Insert(object value)
        {
            lock (store)
            {
                store[storeKey] = value;
            }
        }

        public void Dispose()
        {
        }
    }
}
