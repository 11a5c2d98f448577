// Replacement for the Forge networking library (BeardedManStudios.Network): one TCP connection
// carrying length-prefixed frames, with a reader thread and a writer thread. Frames queued before
// the socket is attached (a client still connecting) go out once it is. Used by NetWorker only.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace BeardedManStudios.Network
{
    internal sealed class Connection
    {
        private const int MaxFrameSize = 64 * 1024 * 1024;
        private const int SendTimeoutMs = 10000;

        private readonly BlockingCollection<byte[]> _outgoing = new BlockingCollection<byte[]>();
        private readonly object _lock = new object();
        private readonly Action<Connection, byte[]> _onFrame;
        private readonly Action<Connection> _onClosed;
        private TcpClient _client;
        private NetworkStream _stream;
        private bool _closing;
        private int _closedReported;

        /// <param name="onFrame">Called on the reader thread with each frame's body, in order.</param>
        /// <param name="onClosed">Called once when the connection ends, on whatever thread noticed.</param>
        public Connection(Action<Connection, byte[]> onFrame, Action<Connection> onClosed)
        {
            _onFrame = onFrame;
            _onClosed = onClosed;
        }

        /// <summary>The host's record of the player at the other end (null on a client).</summary>
        public NetworkingPlayer Player { get; set; }

        /// <summary>Starts reading and writing on a connected socket; false when already closed.</summary>
        public bool Attach(TcpClient client)
        {
            lock (_lock)
            {
                if (_closing)
                {
                    client.Close();
                    return false;
                }
                _client = client;
                _client.NoDelay = true;
                _client.SendTimeout = SendTimeoutMs;
                _stream = client.GetStream();
            }
            StartThread(ReadLoop, "Forge reader");
            StartThread(WriteLoop, "Forge writer");
            return true;
        }

        /// <summary>Queues a frame body; frames leave in the order queued.</summary>
        public void Send(byte[] body)
        {
            var frame = new byte[4 + body.Length];
            BinaryPrimitives.WriteInt32LittleEndian(frame, body.Length);
            Buffer.BlockCopy(body, 0, frame, 4, body.Length);
            try
            {
                _outgoing.Add(frame);
            }
            catch (InvalidOperationException)
            {
                // Closing: the frame has nowhere to go.
            }
        }

        /// <summary>
        /// Ends the connection: frames already queued are still written, then the socket closes.
        /// onClosed is not called for a close asked here.
        /// </summary>
        public void Close()
        {
            lock (_lock)
            {
                if (_closing)
                {
                    return;
                }
                _closing = true;
            }
            Interlocked.Exchange(ref _closedReported, 1);
            _outgoing.CompleteAdding();
        }

        /// <summary>The socket failed or the other side left.</summary>
        public void Fail()
        {
            lock (_lock)
            {
                _closing = true;
                if (_client != null)
                {
                    _client.Close();
                }
            }
            _outgoing.CompleteAdding();
            if (Interlocked.Exchange(ref _closedReported, 1) == 0)
            {
                _onClosed(this);
            }
        }

        private void ReadLoop()
        {
            var header = new byte[4];
            try
            {
                while (true)
                {
                    _stream.ReadExactly(header, 0, 4);
                    int length = BinaryPrimitives.ReadInt32LittleEndian(header);
                    if (length < 0 || length > MaxFrameSize)
                    {
                        throw new InvalidDataException("Bad frame length " + length + ".");
                    }
                    var body = new byte[length];
                    _stream.ReadExactly(body, 0, length);
                    _onFrame(this, body);
                }
            }
            catch (Exception)
            {
                // End of stream, a closed socket or a broken frame: the connection is over.
            }
            Fail();
        }

        private void WriteLoop()
        {
            try
            {
                foreach (byte[] frame in _outgoing.GetConsumingEnumerable())
                {
                    _stream.Write(frame, 0, frame.Length);
                }
                // Closed here: everything queued is written; let the other side see the end.
                _client.Client.Shutdown(SocketShutdown.Both);
                _client.Close();
            }
            catch (Exception)
            {
                Fail();
            }
        }

        private static void StartThread(ThreadStart body, string name)
        {
            var thread = new Thread(body);
            thread.IsBackground = true;
            thread.Name = name;
            thread.Start();
        }
    }
}
