// Replacement of the SmartFoxServer 2X client library: the interface of SFSArray (a list of typed values).
using System.Collections;

namespace Sfs2X.Entities.Data
{
    /// <summary>Enumerating it yields the plain values (nested objects are SFSObject, nested arrays SFSArray).</summary>
    public interface ISFSArray : IEnumerable
    {
        int Size();
        int Count { get; }

        bool GetBool(int index);
        int GetInt(int index);
        long GetLong(int index);
        float GetFloat(int index);
        double GetDouble(int index);
        string GetUtfString(int index);
        string GetText(int index);
        ISFSArray GetSFSArray(int index);
        ISFSObject GetSFSObject(int index);

        void AddBool(bool val);
        void AddInt(int val);
        void AddLong(long val);
        void AddFloat(float val);
        void AddDouble(double val);
        void AddUtfString(string val);
        void AddText(string val);
        void AddSFSArray(ISFSArray val);
        void AddSFSObject(ISFSObject val);
    }
}
