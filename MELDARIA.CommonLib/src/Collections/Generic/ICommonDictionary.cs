/*
 * Declares a generic dictionary contract that adds a search by value.
 */
using System.Collections.Generic;

namespace MELDARIA.CommonLib.Collections.Generic
{
    public interface ICommonDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        bool ContainsValue(TValue value);
    }
}
