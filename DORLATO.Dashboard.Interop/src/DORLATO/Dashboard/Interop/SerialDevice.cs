using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Serial port of a device that answers AT commands: Write sends a command and reads until a
    /// final result line (OK, ERROR, +CME ERROR, +CMS ERROR, NO CARRIER, ...) or the "> " prompt
    /// of a message text, or until ReadTimeout passes.
    /// </summary>
    internal sealed class SerialDevice : ISerialDevice
    {
        private static readonly string[] FinalResults = new string[]
        {
            "OK", "ERROR", "+CME ERROR:", "+CMS ERROR:", "NO CARRIER", "NO DIALTONE", "NO ANSWER", "BUSY", "CONNECT",
        };

        private readonly SerialPort port;

        public SerialDevice()
        {
            this.port = new SerialPort();
            this.port.NewLine = "\r";
            this.port.BaudRate = 115200;
            this.port.ReadTimeout = 3000;
        }

        public string PortName
        {
            get { return this.port.PortName; }
            set { this.port.PortName = value; }
        }

        public string NewLine
        {
            get { return this.port.NewLine; }
        }

        public int BaudRate
        {
            get { return this.port.BaudRate; }
            set { this.port.BaudRate = value; }
        }

        public int ReadTimeout
        {
            get { return this.port.ReadTimeout; }
            set { this.port.ReadTimeout = value; }
        }

        public bool IsOpen
        {
            get { return this.port.IsOpen; }
        }

        public event SerialDataReceivedEventHandler DataReceived
        {
            add { this.port.DataReceived += value; }
            remove { this.port.DataReceived -= value; }
        }

        public event EventHandler Disposed
        {
            add { this.port.Disposed += value; }
            remove { this.port.Disposed -= value; }
        }

        public void Open()
        {
            this.port.Open();
        }

        public void Close()
        {
            this.port.Close();
        }

        public void Dispose()
        {
            this.port.Dispose();
        }

        public string ReadResponse()
        {
            // Mono's ReadExisting waits for ReadTimeout, then throws, when nothing has come.
            return this.port.IsOpen && this.port.BytesToRead > 0 ? this.port.ReadExisting() : string.Empty;
        }

        public void Send(string data)
        {
            this.port.Write(data);
        }

        public string ReadUntilTerminator()
        {
            return this.Write(this.NewLine);
        }

        /// <summary>
        /// Throws TimeoutException when no final line came within ReadTimeout (an infinite
        /// ReadTimeout waits for ever).
        /// </summary>
        public string Write(string command)
        {
            this.port.Write(command);

            StringBuilder response = new StringBuilder();
            Stopwatch watch = Stopwatch.StartNew();
            while (!IsComplete(response.ToString()))
            {
                string data = this.port.ReadExisting();
                if (data.Length > 0)
                {
                    response.Append(data);
                    continue;
                }

                if (this.port.ReadTimeout != SerialPort.InfiniteTimeout && watch.ElapsedMilliseconds >= this.port.ReadTimeout)
                {
                    throw new TimeoutException(string.Format("No final result for {0} within {1} ms", command.Trim(), this.port.ReadTimeout));
                }

                Thread.Sleep(10);
            }

            return response.ToString();
        }

        /// <summary>
        /// A response is complete when a whole line holds a final result, or when it ends with the
        /// prompt for a message text.
        /// </summary>
        internal static bool IsComplete(string response)
        {
            if (response.EndsWith("> ", StringComparison.Ordinal))
            {
                return true;
            }

            string[] lines = response.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // The last piece is a whole line only when a line end follows it.
            int complete = response.EndsWith("\r", StringComparison.Ordinal) || response.EndsWith("\n", StringComparison.Ordinal) ? lines.Length : lines.Length - 1;
            for (int i = 0; i < complete; i++)
            {
                string line = lines[i].Trim();
                foreach (string result in FinalResults)
                {
                    if (line == result || (result.EndsWith(":", StringComparison.Ordinal) && line.StartsWith(result, StringComparison.Ordinal)) || (result == "CONNECT" && line.StartsWith("CONNECT ", StringComparison.Ordinal)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
