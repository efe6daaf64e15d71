using System;
using System.Text;
using System.Linq;

namespace CallaTo
{
    /// <summary>
    /// Contract for a connection that sends data and reports received data, errors and connection
    /// changes through events instead of return values.
    /// </summary>
    public interface IAsyncIOChannel
    {
        /// <summary>
        /// Establish the TCP/Serial communication
        /// </summary>
        void Connect();

        /// <summary>
        /// Establish the TCP/Serial communication
        /// </summary>
        void Connect(double timeout_in_sec);

        /// <summary>
        /// Data changed to Byte and call Send(byte[] byte)
        /// </summary>
        /// <param name="message">String</param>
        void Send(string message);

        /// <summary>
        /// Write the data to port asynchronously
        /// </summary>
        /// <param name="buffer">Byte[]</param>
        void Send(byte[] buffer);

        /// <summary>
        /// Disconnect the connection from current port
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Return whather port is connected or not and set if necessary
        /// </summary>
        Boolean Connected { get; set; }

        /// <summary>
        /// Port number
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Initial buffer size of event args
        /// </summary>
        int BufferSize { get; set; }

        /// <summary>
        /// Encode of string
        /// </summary>
        System.Text.Encoding Encode { get; set; }

        /// <summary>
        /// Raised with the new connection state whenever it changes.
        /// </summary>
        event EventHandler<EventArgs<Boolean>> ConnectionChange;
        event EventHandler<EventArgs<String>> OnReceiveData;
        /// <summary>
        /// Delivers the received bytes unchanged. OnReceiveData delivers the same data decoded as a
        /// string.
        /// </summary>
        event EventHandler<EventArgs<byte[]>> OnReceiveDataRaw;
        event EventHandler<EventArgs<String>> OnError;
    }

    /// <summary>
    /// Serial channel. The overload without an encoding leaves the choice of Encode to the
    /// implementation.
    /// </summary>
    public interface ISerialChannel : IAsyncIOChannel
    {
        /// <summary>
        /// Initialize Serial Channel with given parameters
        /// </summary>
        /// <param name="portName"></param>
        /// <param name="baudRate"></param>
        void Initialize(String portName, int baudRate, Encoding Encode);

        /// <summary>
        /// Initialize Serial Channel with given parameters 
        /// </summary>
        /// <param name="portName"></param>
        /// <param name="baudRate"></param>
        void Initialize(String portName, int baudRate);
    }

    /// <summary>
    /// TCP channel, set up with a host name and port before Connect is called.
    /// </summary>
    public interface ITcpChannel : IAsyncIOChannel
    {
        /// <summary>
        /// Initialize TCP Channel with given parameters
        /// </summary>
        /// <param name="hostName"></param>
        /// <param name="port"></param>
        void Initialize(String hostName, int port, Encoding Encode);

        /// <summary>
        /// Initialize TCP Channel with given parameters 
        /// </summary>
        /// <param name="hostName"></param>
        /// <param name="port"></param>
        void Initialize(String hostName, int port);
    }
}
