// Replacement of the SmartFoxServer 2X client library: SFSObject, a map of typed values with a binary form.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Get* of a missing key gives the type's default (0, false, null); a present key is an unboxing
    /// cast, so reading an INT with GetLong throws InvalidCastException.
    /// </summary>
    public class SFSObject : ISFSObject
    {
        internal readonly Dictionary<string, SFSDataWrapper> data = new Dictionary<string, SFSDataWrapper>();

        /// <summary>
        /// Takes a plain byte[] here, and ToBinary returns one, where the library's pair works with
        /// its own ByteArray type instead.
        /// </summary>
        public static SFSObject NewFromBinaryData(byte[] bytes)
        {
            using (var reader = new BinaryReader(new MemoryStream(bytes)))
            {
                return SFSBinary.ReadObject(reader);
            }
        }

        public byte[] ToBinary()
        {
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                SFSBinary.WriteObject(writer, this);
            }
            return stream.ToArray();
        }

        public bool ContainsKey(string key) { return data.ContainsKey(key); }
        public string[] GetKeys() { return data.Keys.ToArray(); }
        public int Size() { return data.Count; }

        T Get<T>(string key)
        {
            SFSDataWrapper wrapper;
            if (!data.TryGetValue(key, out wrapper))
            {
                return default(T);
            }
            return (T)wrapper.Data;
        }

        public bool GetBool(string key) { return Get<bool>(key); }
        public int GetInt(string key) { return Get<int>(key); }
        public long GetLong(string key) { return Get<long>(key); }
        public float GetFloat(string key) { return Get<float>(key); }
        public double GetDouble(string key) { return Get<double>(key); }
        public string GetUtfString(string key) { return Get<string>(key); }
        public string GetText(string key) { return Get<string>(key); }
        public ISFSArray GetSFSArray(string key) { return Get<ISFSArray>(key); }
        public ISFSObject GetSFSObject(string key) { return Get<ISFSObject>(key); }

        void Put(string key, SFSDataType type, object val)
        {
            data[key] = new SFSDataWrapper(type, val);
        }

        public void PutBool(string key, bool val) { Put(key, SFSDataType.BOOL, val); }
        public void PutInt(string key, int val) { Put(key, SFSDataType.INT, val); }
        public void PutLong(string key, long val) { Put(key, SFSDataType.LONG, val); }
        public void PutFloat(string key, float val) { Put(key, SFSDataType.FLOAT, val); }
        public void PutDouble(string key, double val) { Put(key, SFSDataType.DOUBLE, val); }
        public void PutUtfString(string key, string val) { Put(key, SFSDataType.UTF_STRING, val); }
        public void PutText(string key, string val) { Put(key, SFSDataType.TEXT, val); }
        public void PutSFSArray(string key, ISFSArray val) { Put(key, SFSDataType.SFS_ARRAY, val); }
        public void PutSFSObject(string key, ISFSObject val) { Put(key, SFSDataType.SFS_OBJECT, val); }
    }
}
