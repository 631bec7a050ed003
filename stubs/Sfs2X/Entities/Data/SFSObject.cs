// Stand-in for the SmartFox 2X client's Sfs2X.Entities.Data.ISFSObject/SFSObject: a typed key-value
// object; keys keep insertion order, Put overwrites, a missing key reads as the type's default.
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// This stub stores only ints, bools, strings, arrays and nested objects, while the SmartFox
    /// ISFSObject also stores longs, doubles, bytes and its other data types.
    /// </summary>
    public interface ISFSObject
    {
        void PutInt(string key, int val);
        void PutBool(string key, bool val);
        void PutText(string key, string val);
        void PutUtfString(string key, string val);
        void PutSFSArray(string key, ISFSArray val);
        void PutSFSObject(string key, ISFSObject val);
        int GetInt(string key);
        bool GetBool(string key);
        string GetText(string key);
        string GetUtfString(string key);
        ISFSArray GetSFSArray(string key);
        ISFSObject GetSFSObject(string key);
        bool ContainsKey(string key);
        string[] GetKeys();
        int Size();
    }

    public class SFSObject : ISFSObject
    {
        readonly List<string> keys = new List<string>();
        readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public static SFSObject NewInstance() => new SFSObject();

        void Put(string key, object val)
        {
            if (!data.ContainsKey(key)) keys.Add(key);
            data[key] = val;
        }

        T Get<T>(string key) => data.TryGetValue(key, out var v) ? (T)v : default;

        public void PutInt(string key, int val) => Put(key, val);
        public void PutBool(string key, bool val) => Put(key, val);
        // Text and UTF strings are both plain strings here.
        public void PutText(string key, string val) => Put(key, val);
        public void PutUtfString(string key, string val) => Put(key, val);
        public void PutSFSArray(string key, ISFSArray val) => Put(key, val);
        public void PutSFSObject(string key, ISFSObject val) => Put(key, val);
        public int GetInt(string key) => Get<int>(key);
        public bool GetBool(string key) => Get<bool>(key);
        public string GetText(string key) => Get<string>(key);
        public string GetUtfString(string key) => Get<string>(key);
        public ISFSArray GetSFSArray(string key) => Get<ISFSArray>(key);
        public ISFSObject GetSFSObject(string key) => Get<ISFSObject>(key);
        public bool ContainsKey(string key) => data.ContainsKey(key);
        public string[] GetKeys() => keys.ToArray();
        public int Size() => keys.Count;
    }
}
