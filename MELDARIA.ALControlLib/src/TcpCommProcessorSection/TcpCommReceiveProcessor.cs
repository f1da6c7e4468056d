/*
 * Receives framed messages from a NetworkStream on a background thread. Each complete frame goes
 * to ReceiveCallback, and each failure code goes to ErrorCallback. Exec reads one byte at a time
 * into a 2048-byte buffer and checks the four header bytes as they arrive. At 16 bytes it takes
 * the parameter block size from bytes 10 and 11, then delivers the frame once the header, the
 * block and two trailing bytes are all in. The loop ends when a read throws or the peer closes.
 */
using System;
using System.Net.Sockets;

namespace MELDARIA.ALControlLib.TcpCommProcessorSection
{
    public sealed class TcpCommReceiveProcessor
    {
        internal enum ReceiveResultENUM
        {
            Success = 0,
            Failure = 1,
            Disconnected = 0x00001001,
            FatalError = 0x0000FFFF,
        }

        /// <summary>
        /// While this is false, ExecCallback drops both frames and errors, but the receive loop
        /// keeps running.
        /// </summary>
        private bool _isCallbackEnable = false;

        public TcpCommReceiveCallback ReceiveCallback = null;
        public TcpCommReceiveErrorCallback ErrorCallback = null;

        public void EnableCallback()
        {
            _isCallbackEnable = true;
        }

        public void DisableCallback()
        {
            _isCallbackEnable = false;
        }

        public void StartReceive(NetworkStream stream)
        {
            var thread = new System.Threading.Thread(
                () =>
                {
                    this.Exec(stream);
                })
                {
                    IsBackground = true,
                };
            thread.Start();
        }

        private void Exec(NetworkStream stream)
        {
            var receive_buffer = new byte[0x800];
            var offset = 0;
            var isHaveReceiveParameterBlockSize = false;
            var taskLength = 0;

            while (true)
            {
                int byteread = 0;
                try
                {
                    // Reading a single byte per call lets the header be checked byte by byte and
                    // lets each frame end exactly where it should, without reading into the next
                    // one.
                    byteread = stream.Read(receive_buffer, offset, 1);
                }
                catch (Exception)
                {
                    ExecCallback((int)(ReceiveResultENUM.Failure), 0, null);
                    break;
                }

                // A zero-byte read means the remote side closed the stream. The loop reports
                // Disconnected and the thread ends.
                if (byteread <= 0)
                {
                    ExecCallback((int)(ReceiveResultENUM.Disconnected), 0, null);
                    break;
                }

                if (offset < 4)
                {
                    // Each of the first four bytes must match its expected header byte. A mismatch
                    // discards what was gathered and starts over at position 0 with the next byte.
                    var checkedResult = this.CheckHeaderIdentifyCode(offset, receive_buffer[offset]);
                    if (!checkedResult)
                    {
                        offset = 0;
                        continue;
                    }
                }

                ++offset;

                // The size is read once per frame, when byte 16 arrives. For example, bytes 0x00
                // and 0x64 give 100, so the frame is 16 + 100 + 2 = 118 bytes. The largest allowed
                // frame is 16 + 1008 + 2 = 1026 bytes, well inside the buffer.
                if (offset >= 16)
                {
                    if (!isHaveReceiveParameterBlockSize)
                    {
                        int receiveParameterBlockSize = this.GetParameterBlockSize(receive_buffer);
                        // A size above 1008 is treated as a bad header. The partial frame is
                        // dropped and the header search restarts.
                        if (receiveParameterBlockSize < 0 || receiveParameterBlockSize > 1008)
                        {
                            offset = 0;
                            continue;
                        }

                        taskLength = 16 + receiveParameterBlockSize + 2;
                        isHaveReceiveParameterBlockSize = true;
                    }
                    if (taskLength > 0 && taskLength <= offset)
                    {
                        this.OnReceived(taskLength, receive_buffer);
                        offset = 0;
                        isHaveReceiveParameterBlockSize = false;
                        taskLength = 0;
                    }
                }
            }
        }

        private void ExecCallback(int result, int length, byte[] receive_data)
        {
            if (!_isCallbackEnable)
            {
                return;
            }

            // Any nonzero code is treated as an error. BeginInvoke runs the handler
            // asynchronously, so the receive loop does not wait for it.
            if (result != 0)
            {
                this.ErrorCallback.BeginInvoke(result, null, null);
                return;
            }
            this.ReceiveCallback.BeginInvoke(length, receive_data, null, null);
        }

        private bool CheckHeaderIdentifyCode(int offset, byte value)
        {
            var retvalue = false;

            switch (offset)
            {
                case 0:     // 'A'
                    {
                        if (value == (byte)('A'))
                        {
                            retvalue = true;
                        }
                    }
                    break;

                case 1:     // 'L'
                    {
                        if (value == (byte)('L'))
                        {
                            retvalue = true;
                        }
                    }
                    break;

                case 2:     // '8'
                    {
                        if (value == (byte)('8'))
                        {
                            retvalue = true;
                        }
                    }
                    break;

                case 3:     // 'W'
                    {
                        if (value == (byte)('W'))
                        {
                            retvalue = true;
                        }
                    }
                    break;
            }

            return retvalue;
        }

        private int GetParameterBlockSize(byte[] receive_buffer)
        {
            int retvalue = receive_buffer[10];
            retvalue <<= 8;
            retvalue += (int)(receive_buffer[11]);
            return retvalue;
        }

        private bool OnReceived(int total_size, byte[] receive_buffer)
        {
            // The copy is at least 1024 bytes long, even for shorter frames. Only the first
            // total_size bytes hold the frame and the rest stay zero, so handlers must rely on the
            // length argument.
            var data = new byte[Math.Max(1024, total_size)];		// 最大データサイズ = 'total_size'

            Array.Copy(receive_buffer, data, total_size);

            this.ExecCallback((int)(ReceiveResultENUM.Success), total_size, data);

            return true;
        }
    }
}
