/*
 * Parses a URI string into a base part and an ordered list of key/value pairs, and exposes them as
 * a mutable dictionary that ToString turns back into a string. The pairs live in an array that
 * grows by doubling, and _count marks how many leading slots are in use. Every lookup is a linear
 * scan of those slots and the first matching key wins, so duplicate keys from the input or from
 * Add are kept in their order. KeyCollection and ValueCollection are read-only live views that
 * read the array through Pairs and Count on each call.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace Services.Helpers
{
    /// <summary>
    /// Keys are compared with string ==, so matching is ordinal and case-sensitive; unlike
    /// Dictionary, the indexer setter cannot add a key.
    /// </summary>
    internal class Query : IDictionary<string, string>
    {
        /// <summary>
        /// Number of used leading slots in _pairs; slots from _count to the end of the array hold
        /// default pairs and are not read by lookups.
        /// </summary>
        int _count;
        /// <summary>
        /// Null when the input had '&amp;' but no '?', and ToString then emits the pairs with no
        /// prefix.
        /// </summary>
        readonly string _baseUri;
        KeyValuePair<string, string>[] _pairs;
        
        public Query(string uri)
        {
            var queryStringIdx = uri.IndexOf('?');
            if (queryStringIdx == -1)
            {
                if (uri.IndexOf('&') == -1) //nothing which would indicate query string
                {
                    _baseUri = uri;
                    _pairs = new KeyValuePair<string, string>[0];
                    return;
                }
                else
                    _baseUri = null;
            }
            else
            {
                // Only the first '?' splits, so a later '?' stays inside a key or value; a URI
                // ending in '?' leaves an empty query, which splits into one empty segment with no
                // '='.
                _baseUri = uri.Substring(0, queryStringIdx);
                uri = uri.Substring(queryStringIdx + 1);
            }

            // Empty segments are kept: "a=1&&b=2" yields three segments, and the middle one has no
            // '='.
            var pairs = uri.Split('&');
            _pairs = new KeyValuePair<string, string>[pairs.Length];
            for (var i = 0; i < pairs.Length; i++)
            {
                var pair = pairs[i];
                var keyValueSeparator = pair.IndexOf('=');
                var key = String.Empty;
                var value = String.Empty;
                // If the pair contains more than one '=', the value is everything after the first.
                // Example: "k=a=b" gives key "k" and value "a=b". A pair with no '=' makes IndexOf
                // return -1, and Substring then throws.
                if (keyValueSeparator != pair.LastIndexOf('='))
                {
                    key = pair.Substring(0, keyValueSeparator);
                    value = pair.Substring(keyValueSeparator + 1);
                }
                else
                {
                    key = pair.Substring(0, keyValueSeparator);
                    value = pair.Substring(keyValueSeparator + 1);
                }
                // Keys and values are stored exactly as they appear, with no percent-decoding.
                _pairs[i] = new KeyValuePair<string, string>(key, value);
            }
            // The array is sized exactly to the segment count, so the first Add after parsing
            // grows it.
            _count = pairs.Length;
        }
        
        public string this[string key]
        {
            get
            {
                // Returns the first entry whose key matches, so for "a=1&a=2" the result is "1".
                for (var i = 0; i < _count; i++)
                {
                    var pair = _pairs[i];
                    if (pair.Key == key)
                        return pair.Value;
                }
                throw new KeyNotFoundException();
            }
            set
            {
                // The setter replaces only the first existing entry with that key and keeps its
                // position; an absent key throws instead of being added, so new keys must go
                // through Add.
                for (var i = 0; i < _count; i++)
                {
                    var pair = _pairs[i];
                    if (pair.Key == key)
                    {
                        _pairs[i] = new KeyValuePair<string, string>(key, value);
                        return;
                    }
                }
                throw new KeyNotFoundException();
            }
        }
        public string BaseUri
        {
            get { return _baseUri; }
        }
        public int Count
        {
            get { return _count; }
        }
        public bool IsReadOnly
        {
            get { return false; }
        }
        /// <summary>
        /// Returns a live view over this instance rather than a copy, so it reflects later Add and
        /// Remove calls.
        /// </summary>
        public KeyCollection Keys
        {
            get { return new KeyCollection(this); }
        }
        /// <summary>
        /// The interface form returns a snapshot list, so later changes to the query do not show in
        /// it.
        /// </summary>
        ICollection<string> IDictionary<string, string>.Keys
        {
            get
            {
                var list = new List<string>();
                // Bounded by Count, like KeyCollection, so unused slots of the backing array are skipped.
                for (var i = 0; i < _count; i++)
                    list.Add(_pairs[i].Key);
                return list;
            }
        }
        /// <summary>
        /// Returns the backing array itself, including unused slots past Count; writes through it
        /// change this query, and readers must stop at Count.
        /// </summary>
        public KeyValuePair<string, string>[] Pairs
        {
            get { return _pairs; }
        }
        public ValueCollection Values
        {
            get { return new ValueCollection(this); }
        }
        /// <summary>
        /// Snapshot copy of the values in order, like the interface Keys.
        /// </summary>
        ICollection<string> IDictionary<string, string>.Values
        {
            get
            {
                var list = new List<string>();
                for (var i = 0; i < _count; i++)
                    list.Add(_pairs[i].Value);
                return list;
            }
        }
        
        void ICollection<KeyValuePair<string, string>>.Add(KeyValuePair<string, string> item)
        {
            Add(item.Key, item.Value);
        }
        
        public void Add(string key, string value)
        {
            // Appends without checking for an existing key; a duplicate lands after the first
            // entry, and the indexer and TryGetValue keep returning the earlier one.
            EnsureCapacity(_count + 1);
            _pairs[_count++] = new KeyValuePair<string, string>(key, value);
        }
        
        public void Clear()
        {
            if (_count == 0) return;
            // Resets only the used slots to default pairs; the array keeps its length, so later
            // Adds reuse it without growing.
            Array.Clear(_pairs, 0, _count);
            _count = 0;
        }
        
        bool ICollection<KeyValuePair<string, string>>.Contains(KeyValuePair<string, string> item)
        {
            for (var i = 0; i < _count; i++)
            {
                var pair = _pairs[i];
                // Matches on both key and value, unlike ContainsKey.
                if (item.Key == pair.Key && item.Value == pair.Value)
                    return true;
            }
            return false;
        }
        
        public bool ContainsKey(string key)
        {
            for (var i = 0; i < _count; i++)
            {
                if (key == _pairs[i].Key)
                    return true;
            }
            return false;
        }
        
        void ICollection<KeyValuePair<string, string>>.CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
        {
            // Copies only the used slots, so the array must have at least Count slots from
            // arrayIndex on.
            Array.Copy(_pairs, 0, array, arrayIndex, _count);
        }
        
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            // Reads _count and _pairs on each step instead of taking a snapshot, so an Add or
            // Remove made during enumeration changes what later steps yield.
            for (int i = 0; i < _count; i++)
            {
                yield return _pairs[i];
            }
        }
        
        bool ICollection<KeyValuePair<string, string>>.Remove(KeyValuePair<string, string> item)
        {
            // Removes by key alone: the first entry with item.Key goes even if its value differs
            // from item.Value.
            return Remove(item.Key);
        }
        
        public bool Remove(string key)
        {
            for (var i = 0; i < _count; i++)
            {
                var pair = _pairs[i];
                if (pair.Key == key)
                {
                    // For _count 3 and a match at i 1, the test compares 1 with 3, _count drops to
                    // 2, and one entry moves from index 2 to 1; a match at the last index copies
                    // zero entries.
                    if (i != _count--) //it wasn't the last one, so decrement _count and shift everything
                        Array.Copy(_pairs, i + 1, _pairs, i, _count - i);
                    // Clears the slot freed at the end so it no longer holds the old key or value.
                    _pairs[_count] = default(KeyValuePair<string, string>);
                    return true;
                }
            }
            return false;
        }
        
        public bool TryGetValue(string key, out string value)
        {
            for (var i = 0; i < _count; i++)
            {
                var pair = _pairs[i];
                if (key == pair.Key)
                {
                    value = pair.Value;
                    return true;
                }
            }
            // A missing key sets value to null and returns false.
            value = null;
            return false;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        
        public override string ToString()
        {
            // With no pairs the result is the base alone, which is null when the input had '&' but
            // no '?' and every pair has since been removed.
            if (_count == 0)
                return _baseUri;

            var result = new StringBuilder();
            // A null base means the string starts directly with the first pair, which matches
            // input parsed without '?'.
            if (_baseUri != null)
                result.Append(_baseUri).Append('?');

            var pair = _pairs[0];
            // Every pair is written as key=value even when the value is empty, and nothing is
            // escaped: keys and values go out exactly as stored.
            result.Append(pair.Key).Append('=').Append(pair.Value);
            for (int i = 1; i < _count; i++)
            {
                pair = _pairs[i];
                result.Append('&').Append(pair.Key).Append('=').Append(pair.Value);
            }
            return result.ToString();
        }

        void EnsureCapacity(int capacity)
        {
            // Grows to at least double the current length: from 0 slots a request for 1 gives 1,
            // and from 3 slots a request for 4 gives 6.
            if (capacity <= _pairs.Length)
                return;

            capacity = Math.Max(capacity, _pairs.Length * 2);
            Array.Resize(ref _pairs, capacity);
        }

        /// <summary>
        /// Every mutating member throws NotSupportedException; reads go to the owning query on each
        /// call, so the view follows its changes.
        /// </summary>
        public class KeyCollection : ICollection<string>
        {
            readonly Query query;
            public KeyCollection(Query query)
            {
                this.query = query;
            }

            public int Count
            {
                get { return query.Count; }
            }

            public bool IsReadOnly
            {
                get { return true; }
            }

            public void Add(string item)
            {
                throw new NotSupportedException();
            }

            public void Clear()
            {
                throw new NotSupportedException();
            }

            public bool Contains(string item)
            {
                // Bounded by Count because Pairs is the whole backing array, unused slots
                // included.
                for (var i = 0; i < query.Count; i++)
                {
                    var pair = query.Pairs[i];
                    if (item == pair.Key)
                        return true;
                }
                return false;
            }

            public void CopyTo(string[] array, int arrayIndex)
            {
                for (var i = 0; i < query.Count; i++)
                    array[arrayIndex++] = query.Pairs[i].Key;
            }

            public IEnumerator<string> GetEnumerator()
            {
                for (var i = 0; i < query.Count; i++)
                {
                    yield return query.Pairs[i].Key;
                }
            }

            public bool Remove(string item)
            {
                throw new NotSupportedException();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        /// <summary>
        /// The same live read-only view as KeyCollection, over values; Contains finds any entry
        /// holding that value, compared with ordinal ==.
        /// </summary>
        public class ValueCollection : ICollection<string>
        {
            readonly Query query;
            public ValueCollection(Query query)
            {
                this.query = query;
            }

            public int Count
            {
                get { return query.Count; }
            }

            public bool IsReadOnly
            {
                get { return true; }
            }

            public void Add(string item)
            {
                throw new NotSupportedException();
            }

            public void Clear()
            {
                throw new NotSupportedException();
            }

            public bool Contains(string item)
            {
                for (var i = 0; i < query.Count; i++)
                {
                    var pair = query.Pairs[i];
                    if (item == pair.Value)
                        return true;
                }
                return false;
            }

            public void CopyTo(string[] array, int arrayIndex)
            {
                for (var i = 0; i < query.Count; i++)
                    array[arrayIndex++] = query.Pairs[i].Value;
            }

            public IEnumerator<string> GetEnumerator()
            {
                for (var i = 0; i < query.Count; i++)
                {
                    yield return query.Pairs[i].Value;
                }
            }

            public bool Remove(string item)
            {
                throw new NotSupportedException();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
