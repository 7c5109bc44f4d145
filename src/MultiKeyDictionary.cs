/*
 * A two-level dictionary whose outer indexer creates an empty inner dictionary for a missing first
 * key, so chained writes like d[a][b] = v need no setup.
 */
using System.Collections.Generic;

/// <summary>
/// 多键值字典(T1:[T2:T3])
/// </summary>
/// <typeparam name="T1"></typeparam>
/// <typeparam name="T2"></typeparam>
/// <typeparam name="T3"></typeparam>
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// Hides the base indexer and has no setter; merely reading a missing key adds an entry, so the
    /// outer dictionary grows on lookups.
    /// </summary>
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!ContainsKey(key))
            {
                Add(key, new Dictionary<T2, T3>());
            }
            Dictionary<T2, T3> value;
            this.TryGetValue(key, out value);
            return value;
        }
    }

    /// <summary>
    /// Returns false for an absent key1 without adding it, unlike the indexer above.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> value;
        this.TryGetValue(key1, out value);
        if (value == null)
        {
            return false;
        }
        return value.ContainsKey(key2);
    }
}
