// Stand-in for the SmartFox 2X client's Sfs2X.Entities.Data.ISFSArray/SFSArray: an ordered typed list;
// enumerating it yields the stored elements themselves (SFSObjects, ints, strings).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// This stub adds and reads only ints, strings and nested objects, while the SmartFox ISFSArray
    /// also has accessors for bools, longs, doubles and its other data types.
    /// </summary>
    public interface ISFSArray : ICollection, IEnumerable
    {
        void AddSFSObject(ISFSObject val);
        void AddInt(int val);
        void AddUtfString(string val);
        ISFSObject GetSFSObject(int index);
        int GetInt(int index);
        string GetUtfString(int index);
        int Size();
    }

    public class SFSArray : ISFSArray
    {
        readonly List<object> items = new List<object>();

        public static SFSArray NewInstance() => new SFSArray();

        public void AddSFSObject(ISFSObject val) => items.Add(val);
        public void AddInt(int val) => items.Add(val);
        public void AddUtfString(string val) => items.Add(val);
        public ISFSObject GetSFSObject(int index) => (ISFSObject)items[index];
        public int GetInt(int index) => (int)items[index];
        public string GetUtfString(int index) => (string)items[index];
        public int Size() => items.Count;
        public int Count => items.Count;
        public bool IsSynchronized => false;
        public object SyncRoot => this;
        public void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
