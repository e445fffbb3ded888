using System;
using System.IO.Ports;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// A serial (AT command) port of a device.
    /// </summary>
    internal interface ISerialDevice : IDisposable
    {
        string PortName { get; set; }

        /// <summary>
        /// The text that ends a command line.
        /// </summary>
        string NewLine { get; }

        int BaudRate { get; set; }

        /// <summary>
        /// Milliseconds that Write waits for the final line of a response.
        /// </summary>
        int ReadTimeout { get; set; }

        bool IsOpen { get; }

        event SerialDataReceivedEventHandler DataReceived;

        event EventHandler Disposed;

        void Open();

        void Close();

        /// <summary>
        /// Everything received and not read yet.
        /// </summary>
        string ReadResponse();

        /// <summary>
        /// Sends the command and returns the response read back.
        /// </summary>
        string Write(string command);

        /// <summary>
        /// Sends the line terminator and returns the response read back.
        /// </summary>
        string ReadUntilTerminator();

        /// <summary>
        /// Sends the data without reading anything back.
        /// </summary>
        void Send(string data);
    }
}
