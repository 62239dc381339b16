/*
 * An in-memory cache that keeps entities in a two-level map: the outer level is keyed by the
 * generic type argument T and the inner level by the string form of a CacheDataKey. Add creates a
 * type's inner map on first use. Get, Exists, Update and the Remove overloads look entries up by
 * the same typeof(T) and key.ToString(), so an entry is found only under the T it was added with.
 * Add alone runs under the lock object, and a shared instance is reachable through Instance.
 */
using NORVAVAN.PdmIR.Domain.Cache;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Navitir.Infrastructure
{
    public class MemoryCacheProviderImpl : ICacheProvider
    {
        /*INSTANCE*/
        public static MemoryCacheProviderImpl Instance
        {
            get
            {
                // The shared object is built by the static field initializer in Nested, not by
                // this property.
                return Nested.instance;
            }
        }

        /*STRUCTURE DE DONNEES*/
        private IDictionary<System.Type,IDictionary<string,object>> CacheData { get; set; }
        /// <summary>
        /// Lock object used by Add to keep its check-then-insert steps together.
        /// </summary>
        private object obj = new object();

        /*CONSTRUCTEUR*/
        public MemoryCacheProviderImpl()
        {
            this.CacheData = new ConcurrentDictionary<System.Type, IDictionary<string, object>>();
        }

        /*METHODES*/
        public void Add<T>(T entity, CacheDataKey key)
        {
            lock (obj)
            {
                // A null key or null entity stores nothing and reports nothing.
                if (key == null || entity == null)
                {
                    return;
                }

                System.Type t = typeof(T);
                IDictionary<string, object> dataDir;
                if (this.CacheData.ContainsKey(t))
                {
                    dataDir = this.CacheData[t];
                    // Adding twice with the same T and a key whose string is equal replaces the
                    // first value instead of throwing.
                    if (dataDir.ContainsKey(key.ToString()))
                    {
                        dataDir[key.ToString()] = entity;
                    }
                    else
                    {
                        dataDir.Add(key.ToString(), entity);
                    }
                }
                else
                {
                    // The first entity stored for a type creates that type's inner map and then
                    // registers it in the outer map.
                    dataDir = new ConcurrentDictionary<string, object>();
                    dataDir.Add(key.ToString(), entity);
                    this.CacheData.Add(t, dataDir);
                }
            }
        }

        public bool Exists<T>(CacheDataKey key)
        {
            if (key == null)
            {
                return false;
            }

            // The type bucket is checked first so that the indexer on the next lines does not
            // throw KeyNotFoundException.
            if (this.Exists<T>())
            {
                System.Type t = typeof(T);
                IDictionary<string, object> dataDir = this.CacheData[t];
                return dataDir.ContainsKey(key.ToString());
            }
            else
            {
                return false;
            }
        }

        public bool Exists<T>()
        {
            System.Type t = typeof(T);
            return this.CacheData.ContainsKey(t);
        }

        public T Get<T>(CacheDataKey key)
        {
            if (key == null)
            {
                return default(T);
            }

            System.Type t = typeof(T);
            if (this.CacheData.ContainsKey(t))
            {
                IDictionary<string, object> dataDir = this.CacheData[t];
                if (dataDir.ContainsKey(key.ToString()))
                {
                    // The cast matches because Add<T> stored the value under the same T. On a miss
                    // the method returns default(T), for example null for a class or 0 for int.
                    return (T)dataDir[key.ToString()];
                }
            }
            
            return default(T);
        }

        public void Remove<T>(CacheTag tag)
        {
            if (tag == null)
            {
                return;
            }

            System.Type t = typeof(T);
            if (this.CacheData.ContainsKey(t))
            {
                // Matching keys are gathered first and deleted after the loop, so the dictionary
                // is not changed while it is being enumerated.
                List<string> keyToClear = new List<string>();
                IDictionary<string, object> dataDir = this.CacheData[t];
                foreach (KeyValuePair<string, object> kvp in dataDir)
                {
                    // Matching is by substring: a tag whose string is "X" selects both "X1" and
                    // "aXb".
                    if (kvp.Key.Contains(tag.ToString()))
                    {
                        keyToClear.Add(kvp.Key);
                    }
                }

                keyToClear.ForEach(k =>
                        {
                            dataDir.Remove(k);
                        });
            }
        }

        public void Remove<T>(CacheDataKey key)
        {
            if (key == null)
            {
                return;
            }

            System.Type t = typeof(T);
            if (this.CacheData.ContainsKey(t))
            {
                IDictionary<string, object> dataDir = this.CacheData[t];
                if (dataDir.ContainsKey(key.ToString()))
                {
                    dataDir.Remove(key.ToString());
                }
            }
        }

        /// <summary>
        /// Drops every entry stored for T at once.
        /// </summary>
        public void Remove<T>()
        {
            System.Type t = typeof(T);
            if (this.CacheData.ContainsKey(t))
            {
                this.CacheData.Remove(t);
            }
        }

        /// <summary>
        /// Only replaces an entry that already exists; a missing type or key leaves the cache
        /// unchanged, and a null entity is accepted here.
        /// </summary>
        public void Update<T>(T entity, CacheDataKey key)
        {
            if (key == null)
            {
                return;
            }

            System.Type t = typeof(T);
            if (this.CacheData.ContainsKey(t))
            {
                IDictionary<string, object> dataDir = this.CacheData[t];
                if (dataDir.ContainsKey(key.ToString()))
                {
                    dataDir[key.ToString()] = entity;
                }
            }
        }

        private static class Nested
        {
            internal static readonly MemoryCacheProviderImpl instance = new MemoryCacheProviderImpl();
        }
    }
}
