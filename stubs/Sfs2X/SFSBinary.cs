// Replacement of the SmartFoxServer 2X client library: the binary form of SFSObject/SFSArray (own design, used by both ends).
using System.IO;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// A value is a type byte (SFSDataType) then its body: BinaryWriter's form for bool, int, long,
    /// float, double and string; an object is an int count then (string key, value) pairs; an array
    /// is an int count then values; NULL has no body.
    /// </summary>
    internal static class SFSBinary
    {
        public static void WriteObject(BinaryWriter writer, SFSObject obj)
        {
            writer.Write(obj.data.Count);
            foreach (var pair in obj.data)
            {
                writer.Write(pair.Key);
                WriteValue(writer, pair.Value);
            }
        }

        public static SFSObject ReadObject(BinaryReader reader)
        {
            var obj = new SFSObject();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string key = reader.ReadString();
                obj.data[key] = ReadValue(reader);
            }
            return obj;
        }

        static void WriteValue(BinaryWriter writer, SFSDataWrapper value)
        {
            writer.Write((byte)value.Type);
            switch (value.Type)
            {
                case SFSDataType.BOOL: writer.Write((bool)value.Data); break;
                case SFSDataType.INT: writer.Write((int)value.Data); break;
                case SFSDataType.LONG: writer.Write((long)value.Data); break;
                case SFSDataType.FLOAT: writer.Write((float)value.Data); break;
                case SFSDataType.DOUBLE: writer.Write((double)value.Data); break;
                case SFSDataType.UTF_STRING:
                case SFSDataType.TEXT: writer.Write((string)value.Data); break;
                case SFSDataType.SFS_OBJECT: WriteObject(writer, (SFSObject)value.Data); break;
                case SFSDataType.SFS_ARRAY:
                    var array = (SFSArray)value.Data;
                    writer.Write(array.data.Count);
                    foreach (SFSDataWrapper item in array.data)
                    {
                        WriteValue(writer, item);
                    }
                    break;
            }
        }

        static SFSDataWrapper ReadValue(BinaryReader reader)
        {
            var type = (SFSDataType)reader.ReadByte();
            switch (type)
            {
                case SFSDataType.NULL: return new SFSDataWrapper(type, null);
                case SFSDataType.BOOL: return new SFSDataWrapper(type, reader.ReadBoolean());
                case SFSDataType.INT: return new SFSDataWrapper(type, reader.ReadInt32());
                case SFSDataType.LONG: return new SFSDataWrapper(type, reader.ReadInt64());
                case SFSDataType.FLOAT: return new SFSDataWrapper(type, reader.ReadSingle());
                case SFSDataType.DOUBLE: return new SFSDataWrapper(type, reader.ReadDouble());
                case SFSDataType.UTF_STRING:
                case SFSDataType.TEXT: return new SFSDataWrapper(type, reader.ReadString());
                case SFSDataType.SFS_OBJECT: return new SFSDataWrapper(type, ReadObject(reader));
                case SFSDataType.SFS_ARRAY:
                    var array = new SFSArray();
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        array.data.Add(ReadValue(reader));
                    }
                    return new SFSDataWrapper(type, array);
                default: throw new InvalidDataException("Unknown SFS data type " + (int)type);
            }
        }
    }
}
