namespace DORLATO.Dashboard.Interop
{
    using System;
    using System.IO.Ports;
    using System.Text;

    using DORLATO.Dashboard.Core;
    using DORLATO.Dashboard.Core.BusinessEntities;
    using DORLATO.Dashboard.Core.Interfaces;
    using Factory = DORLATO.DashBoard.Core.Factory;

    /// <summary>
    /// Serial device wrapper which buffers the incoming data and looks up the responses in it.
    /// </summary>
    internal sealed partial class SerialResponseReader : ISerialDevice, IDisposable
    {
        #region Fields

        /// <summary>
        /// Actual serial device instance,
        /// </summary>
        private ISerialDevice serialDevice;

        /// <summary>
        /// Internal lock helper.
        /// </summary>
        private ILockHelper lockHelper;

        /// <summary>
        /// Internal serial buffer.
        /// </summary>
        private StringBuilder serialBuffer;

        #endregion

        #region Constructor and DTOR

        /// <summary>
        /// Initializes a new instance of the <see cref="SerialResponseReader"/> class.
        /// </summary>
        public SerialResponseReader()
        {
            // The buffer and lock must exist before the handler is attached, because data events
            // may arrive as soon as the port opens.
            this.SetBuffer(new StringBuilder());
            this.SetLockHelper(Factory.Instance.Helpers.CreateLockHelper());
            this.GetLockHelper().DefaultTimeout = TimeSpan.Zero;

            this.SetDevice(new SerialDevice());
            this.GetDevice().DataReceived += new SerialDataReceivedEventHandler(this.OnDataReceived);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="SerialResponseReader"/> class.
        /// </summary>
        ~SerialResponseReader()
        {
            // The finalizer passes false, so it never touches the wrapped device, which may
            // already have been finalized.
            this.ReleaseResources(false);
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Returns the wrapped serial device.
        /// </summary>
        /// <returns>The serial device.</returns>
        protected ISerialDevice GetDevice()
        {
            ISerialDevice device = this.serialDevice;
            return device;
        }

        /// <summary>
        /// Sets the wrapped serial device.
        /// </summary>
        /// <param name="device">Value to be set.</param>
        private void SetDevice(ISerialDevice device)
        {
            this.serialDevice = device;
        }

        /// <summary>
        /// Returns the lock helper.
        /// </summary>
        /// <returns>The lock helper.</returns>
        protected ILockHelper GetLockHelper()
        {
            ILockHelper helper = this.lockHelper;
            return helper;
        }

        /// <summary>
        /// Sets the lock helper.
        /// </summary>
        /// <param name="helper">Value to be set.</param>
        private void SetLockHelper(ILockHelper helper)
        {
            this.lockHelper = helper;
        }

        /// <summary>
        /// Returns the internal read buffer.
        /// </summary>
        /// <returns>The read buffer.</returns>
        protected StringBuilder GetBuffer()
        {
            StringBuilder buffer = this.serialBuffer;
            return buffer;
        }

        /// <summary>
        /// Sets the internal read buffer.
        /// </summary>
        /// <param name="buffer">Value to be set.</param>
        private void SetBuffer(StringBuilder buffer)
        {
            this.serialBuffer = buffer;
        }

        #endregion

        #region ISerialDevice Members

        /// <summary>
        /// Gets or sets the PortName.
        /// </summary>
        public string PortName
        {
            get
            {
                string portName = this.GetDevice().PortName;
                return portName;
            }

            set
            {
                this.GetDevice().PortName = value;
            }
        }

        /// <summary>
        /// Gets the new line value.
        /// </summary>
        public string NewLine
        {
            get
            {
                string newLine = this.GetDevice().NewLine;
                return newLine;
            }
        }

        /// <summary>
        /// Gets or sets the BaudRate.
        /// </summary>
        public int BaudRate
        {
            get
            {
                int baudRate = this.GetDevice().BaudRate;
                return baudRate;
            }

            set
            {
                this.GetDevice().BaudRate = value;
            }
        }

        /// <summary>
        /// Gets or sets the read timeout.
        /// </summary>
        public int ReadTimeout
        {
            get
            {
                int readTimeout = this.GetDevice().ReadTimeout;
                return readTimeout;
            }

            set
            {
                this.GetDevice().ReadTimeout = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the device is open.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                bool isOpen = this.GetDevice().IsOpen;
                return isOpen;
            }
        }

        /// <summary>
        /// Event which will be fired at the same time there are new information is available in the
        /// serial input stream.
        /// </summary>
        public event SerialDataReceivedEventHandler DataReceived
        {
            add
            {
                // Subscribers are attached to the wrapped device, so the sender they receive is
                // that device, not this reader.
                this.GetDevice().DataReceived += value;
            }

            remove
            {
                this.GetDevice().DataReceived -= value;
            }
        }

        /// <summary>
        /// Event which will be fired when the device is disposed.
        /// </summary>
        public event EventHandler Disposed
        {
            add
            {
                this.GetDevice().Disposed += value;
            }

            remove
            {
                this.GetDevice().Disposed -= value;
            }
        }

        #endregion

        #region SerialPort implementation Methods

        /// <summary>
        /// Opens an specific serial port.
        /// </summary>
        public void Open()
        {
            this.GetDevice().Open();
        }

        /// <summary>
        /// Closes an specific serial port.
        /// </summary>
        public void Close()
        {
            this.GetDevice().Close();
        }

        /// <summary>
        /// Releases the wrapped device.
        /// </summary>
        /// <param name="disposing"><c>true</c> when called from <see cref="Dispose"/>.</param>
        protected void ReleaseResources(bool disposing)
        {
            // Dispose is forwarded only on the explicit path; the wrapped device owns the port
            // handle.
            if (!disposing || this.GetDevice() == null)
            {
                return;
            }

            this.GetDevice().Dispose();
        }

        /// <summary>
        /// Releases the wrapped device.
        /// </summary>
        public void Dispose()
        {
            this.ReleaseResources(true);
        }

        /// <summary>
        /// Reads the current buffer of the serial port returning all the buffer by one shot.
        /// </summary>
        /// <returns>All the current existing buffer.</returns>
        public string ReadResponse()
        {
            // Drains everything buffered so far under the same lock that OnDataReceived uses, so
            // no chunk is split between two reads.
            string response = this.GetLockHelper().RunLockedFunction<string>(null, this.TakeBuffer);
            return response;
        }

        /// <summary>
        /// Writes to the serial port stream.
        /// </summary>
        /// <param name="command">Data to be written.</param>
        /// <returns>The response of the device.</returns>
        public string Write(string command)
        {
            var context = new LockedCallContext();
            context.argument = command;
            context.owner = this;
            string result = this.GetLockHelper().RunLockedFunction<string>(null, context.Run);
            return result;
        }

        /// <summary>
        /// Writes the new line value.
        /// </summary>
        /// <returns>The response of the device.</returns>
        public string ReadUntilTerminator()
        {
            // Treats the device newline as the expected terminator; see ExchangeCommand for how it
            // is matched.
            string result = this.Write(this.NewLine);
            return result;
        }

        /// <summary>
        /// Sends the data to the wrapped device.
        /// </summary>
        /// <param name="data">Data to be sent.</param>
        public void Send(string data)
        {
            this.GetDevice().Send(data);
        }

        #endregion

        #region Supporting Methods

        /// <summary>
        /// Reads all the current data of the device and appends it to the read buffer.
        /// </summary>
        private void FillBuffer()
        {
            string data = this.GetDevice().ReadResponse();
            // Runs under the lock from OnDataReceived, so appends never interleave with TakeBuffer
            // or ExchangeCommand.
            this.GetBuffer().Append(data);
        }

        /// <summary>
        /// Returns the whole read buffer and clears it.
        /// </summary>
        /// <returns>The buffered value.</returns>
        private string TakeBuffer()
        {
            string result = this.GetBuffer().ToString();
            this.ClearBuffer();

            return result;
        }

        /// <summary>
        /// Looks back for the expected value through the last buffer read; if it is not there
        /// the value is written to the device.
        /// </summary>
        /// <param name="expectedValue">The expected value.</param>
        /// <returns>The buffered response.</returns>
        private string ExchangeCommand(string expectedValue)
        {
            string buffered = this.GetBuffer().ToString();
            // Example: buffer "OK\r\nRING" with expected "\r\n" returns "OK" and leaves "RING". An
            // empty expected value matches at 0, returns "" and removes nothing.
            int index = buffered.IndexOf(expectedValue);
            string result;
            if (index == -1)
            {
                // Not found: the whole buffer is prefixed to the device's answer and then
                // discarded, so buffered text is returned exactly once.
                result = buffered + this.GetDevice().Write(expectedValue);
                this.ClearBuffer();
            }
            else
            {
                result = buffered.Substring(0, index);

                // Remove from beginning to our consummed response.
                this.RemoveFromBeginning(index + expectedValue.Length);
            }

            return result;
        }

        /// <summary>
        /// Removes all the shared buffer into the object.
        /// </summary>
        private void ClearBuffer()
        {
            this.RemoveFromBeginning(this.GetBuffer().Length);
        }

        /// <summary>
        /// Removes the given number of characters from the beginning of the buffer.
        /// </summary>
        /// <param name="count">Number of characters to remove.</param>
        private void RemoveFromBeginning(int count)
        {
            this.GetBuffer().Remove(0, count);
        }

        /// <summary>
        /// Reads the serial port stream into the shared buffer.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // This handler runs on the serial port's event thread; an exception escaping it would
            // be unhandled there, so it is only traced.
            try
            {
                this.GetLockHelper().RunLockedProcedure(null, this.FillBuffer);
            }
            catch (Exception ex)
            {
                TraceWriter.WriteException(TraceWriterLevel.Verbose, TraceSwitches.DeviceIo, ex);
            }
        }

        #endregion

        /// <summary>
        /// Holds the arguments of a locked write call.
        /// </summary>
        private sealed partial class LockedCallContext
        {
            /// <summary>
            /// Owner reader.
            /// </summary>
            public SerialResponseReader owner;

            /// <summary>
            /// Data to be written.
            /// </summary>
            public string argument;
        }
    }
}
