// Replacement of the SmartFoxServer 2X client library: the wire framing (own design), shared by the client and the server stand-in.
using System;
using System.IO;
using Sfs2X.Entities.Data;

namespace Sfs2X.Util
{
    /// <summary>
    /// A frame is a 4-byte big-endian length then the SFSObject's binary form. Every message is an
    /// SFSObject {"a": action UTF_STRING, "p": parameters SFS_OBJECT}.
    /// </summary>
    public static class Frames
    {
        public const int MaxSize = 16 * 1024 * 1024;

        public static SFSObject Message(string action, ISFSObject parameters)
        {
            var message = new SFSObject();
            message.PutUtfString("a", action);
            message.PutSFSObject("p", parameters ?? new SFSObject());
            return message;
        }

        /// <summary>The bytes of one frame holding the message.</summary>
        public static byte[] Frame(SFSObject message)
        {
            byte[] body = message.ToBinary();
            byte[] frame = new byte[4 + body.Length];
            frame[0] = (byte)(body.Length >> 24);
            frame[1] = (byte)(body.Length >> 16);
            frame[2] = (byte)(body.Length >> 8);
            frame[3] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, frame, 4, body.Length);
            return frame;
        }

        public static void Write(Stream stream, SFSObject message)
        {
            byte[] frame = Frame(message);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        /// <summary>The next message, or null when the stream ended.</summary>
        public static SFSObject Read(Stream stream)
        {
            byte[] head = ReadBytes(stream, 4);
            if (head == null)
            {
                return null;
            }
            int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            if (length < 0 || length > MaxSize)
            {
                throw new InvalidDataException("Bad frame length " + length);
            }
            byte[] body = ReadBytes(stream, length);
            if (body == null)
            {
                return null;
            }
            return SFSObject.NewFromBinaryData(body);
        }

        static byte[] ReadBytes(Stream stream, int count)
        {
            byte[] bytes = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = stream.Read(bytes, done, count - done);
                if (n <= 0)
                {
                    return null;
                }
                done += n;
            }
            return bytes;
        }
    }
}
