// Replacement of the SmartFoxServer 2X client library: SFSArray, a list of typed values.
using System.Collections;
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
    /// <summary>Get* is an unboxing cast of the element; enumeration yields the plain values.</summary>
    public class SFSArray : ISFSArray
    {
        /// <summary>
        /// Holds only the value types listed here; the real SFSArray also takes bytes, shorts,
        /// nulls and typed arrays.
        /// </summary>
        internal readonly List<SFSDataWrapper> data = new List<SFSDataWrapper>();

        public int Size() { return data.Count; }
        public int Count { get { return data.Count; } }

        public IEnumerator GetEnumerator()
        {
            foreach (SFSDataWrapper wrapper in data)
            {
                yield return wrapper.Data;
            }
        }

        T Get<T>(int index) { return (T)data[index].Data; }

        public bool GetBool(int index) { return Get<bool>(index); }
        public int GetInt(int index) { return Get<int>(index); }
        public long GetLong(int index) { return Get<long>(index); }
        public float GetFloat(int index) { return Get<float>(index); }
        public double GetDouble(int index) { return Get<double>(index); }
        public string GetUtfString(int index) { return Get<string>(index); }
        public string GetText(int index) { return Get<string>(index); }
        public ISFSArray GetSFSArray(int index) { return Get<ISFSArray>(index); }
        public ISFSObject GetSFSObject(int index) { return Get<ISFSObject>(index); }

        void Add(SFSDataType type, object val)
        {
            data.Add(new SFSDataWrapper(type, val));
        }

        public void AddBool(bool val) { Add(SFSDataType.BOOL, val); }
        public void AddInt(int val) { Add(SFSDataType.INT, val); }
        public void AddLong(long val) { Add(SFSDataType.LONG, val); }
        public void AddFloat(float val) { Add(SFSDataType.FLOAT, val); }
        public void AddDouble(double val) { Add(SFSDataType.DOUBLE, val); }
        public void AddUtfString(string val) { Add(SFSDataType.UTF_STRING, val); }
        public void AddText(string val) { Add(SFSDataType.TEXT, val); }
        public void AddSFSArray(ISFSArray val) { Add(SFSDataType.SFS_ARRAY, val); }
        public void AddSFSObject(ISFSObject val) { Add(SFSDataType.SFS_OBJECT, val); }
    }
}
