// Replacement for the Forge networking library (BeardedManStudios.Network): the byte buffer that a
// message is written into (BMSByte), the received payload (NetworkingStream) and the mapper between
// them (ObjectMapper). Only int, string and Vector3 are mapped, little-endian: int = int32,
// string = int32 char count + the UTF-8 bytes, Vector3 = three float32.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;
using UnityEngine;

namespace BeardedManStudios.Network
{
    public class BMSByte
    {
        private byte[] _bytes = new byte[64];
        private int _size;

        public BMSByte()
        {
        }

        public void Append(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return;
            }
            if (_size + data.Length > _bytes.Length)
            {
                Array.Resize(ref _bytes, Math.Max(_bytes.Length * 2, _size + data.Length));
            }
            Buffer.BlockCopy(data, 0, _bytes, _size, data.Length);
            _size += data.Length;
        }

        internal byte[] ToArray()
        {
            var copy = new byte[_size];
            Buffer.BlockCopy(_bytes, 0, copy, 0, _size);
            return copy;
        }
    }

    /// <summary>A received payload, read from the front by ObjectMapper.Map.</summary>
    public class NetworkingStream
    {
        private readonly byte[] _bytes;
        private int _position;

        internal NetworkingStream(byte[] bytes)
        {
            _bytes = bytes;
        }

        internal ReadOnlySpan<byte> Take(int count)
        {
            if (count < 0 || _position + count > _bytes.Length)
            {
                throw new EndOfStreamException("The network message ended before all of its values were read.");
            }
            var span = new ReadOnlySpan<byte>(_bytes, _position, count);
            _position += count;
            return span;
        }

        internal int Position
        {
            get { return _position; }
        }

        internal byte[] Bytes
        {
            get { return _bytes; }
        }
    }

    public static class ObjectMapper
    {
        /// <summary>Appends the values to the buffer in order and returns the same buffer.</summary>
        public static BMSByte MapBytes(BMSByte bytes, params object[] args)
        {
            foreach (object arg in args)
            {
                bytes.Append(GetBytes(arg));
            }
            return bytes;
        }

        /// <summary>Reads the next value of the type from the payload.</summary>
        public static T Map<T>(NetworkingStream stream)
        {
            return (T)Read(typeof(T), stream);
        }

        private static byte[] GetBytes(object value)
        {
            if (value is int number)
            {
                var bytes = new byte[4];
                BinaryPrimitives.WriteInt32LittleEndian(bytes, number);
                return bytes;
            }
            if (value is string text)
            {
                byte[] utf8 = Encoding.UTF8.GetBytes(text);
                var bytes = new byte[4 + utf8.Length];
                BinaryPrimitives.WriteInt32LittleEndian(bytes, text.Length);
                Buffer.BlockCopy(utf8, 0, bytes, 4, utf8.Length);
                return bytes;
            }
            if (value is Vector3 vector)
            {
                var bytes = new byte[12];
                BinaryPrimitives.WriteSingleLittleEndian(bytes.AsSpan(0), vector.x);
                BinaryPrimitives.WriteSingleLittleEndian(bytes.AsSpan(4), vector.y);
                BinaryPrimitives.WriteSingleLittleEndian(bytes.AsSpan(8), vector.z);
                return bytes;
            }
            throw new NotSupportedException("ObjectMapper cannot map a value of type " + (value == null ? "null" : value.GetType().FullName) + ".");
        }

        private static object Read(Type type, NetworkingStream stream)
        {
            if (type == typeof(int))
            {
                return BinaryPrimitives.ReadInt32LittleEndian(stream.Take(4));
            }
            if (type == typeof(string))
            {
                int charCount = BinaryPrimitives.ReadInt32LittleEndian(stream.Take(4));
                return ReadUtf8Chars(stream, charCount);
            }
            if (type == typeof(Vector3))
            {
                ReadOnlySpan<byte> bytes = stream.Take(12);
                return new Vector3(
                    BinaryPrimitives.ReadSingleLittleEndian(bytes.Slice(0)),
                    BinaryPrimitives.ReadSingleLittleEndian(bytes.Slice(4)),
                    BinaryPrimitives.ReadSingleLittleEndian(bytes.Slice(8)));
            }
            throw new NotSupportedException("ObjectMapper cannot map a value of type " + type.FullName + ".");
        }

        /// <summary>
        /// The count on the wire is in chars (UTF-16 units), the text in UTF-8 bytes: walks the UTF-8
        /// sequences until that many chars are covered, so text that is not ASCII reads back whole.
        /// </summary>
        private static string ReadUtf8Chars(NetworkingStream stream, int charCount)
        {
            if (charCount < 0)
            {
                throw new InvalidDataException("A string in the network message has a negative length.");
            }
            byte[] bytes = stream.Bytes;
            int start = stream.Position;
            int end = start;
            int chars = 0;
            while (chars < charCount)
            {
                if (end >= bytes.Length)
                {
                    throw new EndOfStreamException("The network message ended inside a string.");
                }
                byte lead = bytes[end];
                int length = lead < 0x80 ? 1 : lead >= 0xF0 ? 4 : lead >= 0xE0 ? 3 : lead >= 0xC0 ? 2 : 1;
                end += Math.Min(length, bytes.Length - end);
                chars += length == 4 ? 2 : 1;
            }
            stream.Take(end - start);
            return Encoding.UTF8.GetString(bytes, start, end - start);
        }
    }
}
