// Replacement of the SmartFoxServer 2X client library: the value types an SFSObject/SFSArray holds, and one typed value.
namespace Sfs2X.Entities.Data
{
    public enum SFSDataType
    {
        NULL = 0,
        BOOL = 1,
        INT = 4,
        LONG = 5,
        FLOAT = 6,
        DOUBLE = 7,
        UTF_STRING = 8,
        SFS_ARRAY = 17,
        SFS_OBJECT = 18,
        TEXT = 20
    }

    /// <summary>A value with its type; Data is the plain value (int, long, float, double, bool, string, SFSObject, SFSArray).</summary>
    public class SFSDataWrapper
    {
        public SFSDataType Type { get; private set; }
        public object Data { get; private set; }

        public SFSDataWrapper(SFSDataType type, object data)
        {
            Type = data == null ? SFSDataType.NULL : type;
            Data = data;
        }
    }
}
