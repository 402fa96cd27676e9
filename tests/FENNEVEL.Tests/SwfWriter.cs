/*
 * Frame actions collect in m_actions until ShowFrame wraps them in one DoAction tag (12) followed
 * by a ShowFrame tag (1). Save then adds the End tag (0), puts the header in front, optionally
 * zlib-compresses the body, and writes it all to a new temp file whose path it returns. Actions
 * added after the last ShowFrame are not saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace FENNEVEL.Tests
{
    /// <summary>
    /// Writes small SWF movies whose frames call their host, with fscommand or with
    /// ExternalInterface.call as ActionScript 2 compiles it.
    /// </summary>
    internal class SwfWriter
    {
        /// <summary>Pushed as ActionScript's undefined.</summary>
        public static readonly object Undefined = new object();

        private readonly MemoryStream m_tags = new MemoryStream();
        private readonly MemoryStream m_actions = new MemoryStream();

        public SwfWriter FsCommand(string command, string args)
        {
            // Action 0x83 is GetURL. A URL of "FSCommand:" plus the command, with the args as
            // target, is how fscommand reaches the host.
            Action(0x83, Concat(Text("FSCommand:" + command), Text(args)));
            return this;
        }

        /// <summary>
        /// The method names come from a constant pool, the arguments are pushed inline.
        /// </summary>
        public SwfWriter Call(string name, params object[] args)
        {
            // Action 0x88 is ConstantPool, with a 16-bit count of 5. That gives index 0 "flash", 1
            // "external", 2 "ExternalInterface", 3 "call" and 4 the method name.
            Action(0x88, Concat(new byte[] { 5, 0 }, Text("flash"), Text("external"), Text("ExternalInterface"), Text("call"), Text(name)));
            // Arguments are pushed last first, so the first argument ends up nearest the top,
            // below the name and the count.
            for (int i = args.Length - 1; i >= 0; --i)
                Action(0x96, Value(args[i]));
            // Push type 8 is a one-byte constant index: 4 pushes the method name as call's first
            // argument. The count that follows is args.Length + 1 to include it.
            Action(0x96, new byte[] { 8, 4 });
            Action(0x96, Concat(new byte[] { 7 }, BitConverter.GetBytes(args.Length + 1)));
            // The next steps push "flash", then GetVariable (0x1C), then "external" and GetMember
            // (0x4E). They then push "ExternalInterface" with type 9, a two-byte index, and
            // GetMember again. Finally they push "call", use CallMethod (0x52) and Pop (0x17) to
            // drop the result.
            Action(0x96, new byte[] { 8, 0 });
            m_actions.WriteByte(0x1C);
            Action(0x96, new byte[] { 8, 1 });
            m_actions.WriteByte(0x4E);
            Action(0x96, new byte[] { 9, 2, 0 });
            m_actions.WriteByte(0x4E);
            Action(0x96, new byte[] { 8, 3 });
            m_actions.WriteByte(0x52);
            m_actions.WriteByte(0x17);
            return this;
        }

        /// <summary>
        /// Ends the frame: the calls so far go into one DoAction tag, then ShowFrame.
        /// </summary>
        public SwfWriter ShowFrame()
        {
            // A frame without actions gets no DoAction tag. 0 is the action list's end marker.
            if (m_actions.Length > 0)
            {
                m_actions.WriteByte(0);
                Tag(12, m_actions.ToArray());
                m_actions.SetLength(0);
            }
            Tag(1, new byte[0]);
            return this;
        }

        public string Save(bool compressed = false, int frameRate = 100)
        {
            Tag(0, new byte[0]);
            // A zero-sized frame RECT (5 bits, one byte), the frame rate in 8.8, the frame count.
            byte[] body = Concat(new byte[] { 0, 0, (byte)frameRate, 1, 0 }, m_tags.ToArray());
            // Version 8, then the file length: the 8-byte header plus the uncompressed body. For
            // CWS the length also counts the uncompressed body.
            byte[] header = Concat(Encoding.ASCII.GetBytes(compressed ? "CWS" : "FWS"), new byte[] { 8 }, BitConverter.GetBytes(8 + body.Length));
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, Concat(header, compressed ? Zlib(body) : body));
            return path;
        }

        private void Action(byte code, byte[] payload)
        {
            // Every code written through Action is 0x80 or above, so each takes a 16-bit length.
            // Codes below 0x80 are written as bare bytes.
            m_actions.WriteByte(code);
            m_actions.Write(BitConverter.GetBytes((ushort)payload.Length), 0, 2);
            m_actions.Write(payload, 0, payload.Length);
        }

        private void Tag(int code, byte[] payload)
        {
            // A low 6 bits of 0x3f selects the long tag form with a 32-bit length. For example,
            // ShowFrame gives 0x7F, 0x00, then four zero bytes.
            m_tags.Write(BitConverter.GetBytes((ushort)(code << 6 | 0x3f)), 0, 2);
            m_tags.Write(BitConverter.GetBytes(payload.Length), 0, 4);
            m_tags.Write(payload, 0, payload.Length);
        }

        private static byte[] Value(object value)
        {
            if (value == null)
                return new byte[] { 2 };
            if (value == Undefined)
                return new byte[] { 3 };
            if (value is bool)
                return new byte[] { 5, (byte)((bool)value ? 1 : 0) };
            if (value is int)
                return Concat(new byte[] { 7 }, BitConverter.GetBytes((int)value));
            if (value is float)
                return Concat(new byte[] { 1 }, BitConverter.GetBytes((float)value));
            if (value is double)
            {
                // The SWF format stores a double's high 32 bits first.
                byte[] bits = BitConverter.GetBytes((double)value);
                return new byte[] { 6, bits[4], bits[5], bits[6], bits[7], bits[0], bits[1], bits[2], bits[3] };
            }
            // Any other value is cast to string, so an unsupported type throws
            // InvalidCastException.
            return Concat(new byte[] { 0 }, Text((string)value));
        }

        private static byte[] Text(string text)
        {
            return Concat(Encoding.ASCII.GetBytes(text), new byte[] { 0 });
        }

        private static byte[] Concat(params byte[][] parts)
        {
            MemoryStream all = new MemoryStream();
            foreach (byte[] part in parts)
                all.Write(part, 0, part.Length);
            return all.ToArray();
        }

        /// <summary>
        /// A zlib stream: header, deflate data, Adler-32 of the data.
        /// </summary>
        private static byte[] Zlib(byte[] data)
        {
            MemoryStream deflated = new MemoryStream();
            using (DeflateStream deflate = new DeflateStream(deflated, CompressionMode.Compress))
                deflate.Write(data, 0, data.Length);
            // Adler-32 starts a at 1 and b at 0, modulo 65521. It is stored big-endian, hence the
            // Reverse on this little-endian layout.
            uint a = 1, b = 0;
            foreach (byte value in data)
            {
                a = (a + value) % 65521;
                b = (b + a) % 65521;
            }
            byte[] adler = BitConverter.GetBytes(b << 16 | a);
            Array.Reverse(adler);
            // DeflateStream writes raw deflate, so the zlib header 0x78 0x9C and the checksum are
            // added by hand.
            return Concat(new byte[] { 0x78, 0x9C }, deflated.ToArray(), adler);
        }
    }
}
