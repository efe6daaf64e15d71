/*
 * Wraps a SerialPort set to 8 data bits, no parity, one stop bit and no handshake as a channel
 * that sends strings or bytes and raises events for received data, errors and connection changes.
 * Initialize must run first, because every other member except Encode and BufferSize uses the port
 * it creates. Received text is read as Windows-1252, turned back into bytes and decoded with the
 * chosen encoding, so raw and text subscribers get the same data. Send failures go through
 * ProcessError, which raises OnError or rethrows when no one listens.
 */
using System;
using System.Text;
using System.IO.Ports;

namespace CallaTo {
     public class SerialClient : IDisposable, ISerialChannel, IAsyncIOChannel {
     /// <summary>
     /// Encoding for outgoing strings and for decoding received bytes; the three-argument
     /// Initialize or the Encode property replaces it.
     /// </summary>
     Encoding m_Encode = Encoding.GetEncoding("Windows-1252");
	#region PrivateVariable
	//---------------------------
	private SerialPort m_Port;
	private int m_BufferSize;
	//---------------------------
	#endregion

	#region Initialize
	/// <summary>
	/// コントローラを初期化する文字列
	/// </summary>
	/// <param name="portName">ポートの名称</param>
	/// <param name="baudRate">ボーレイト</param>
	public void Initialize(string portName,int baudRate,Encoding Encode) {
	     m_Encode=Encode;
	     Initialize(portName,baudRate);
	}
	public void Initialize(string portName,int baudRate) {
	     m_Port = new SerialPort(portName, baudRate, Parity.None,  8, StopBits.One);
	     m_Port.Handshake=Handshake.None;
	     // The port stays on Windows-1252 even when an encoding is passed in, because receiving
	     // relies on it. Send(string) writes the bytes of Encode instead.
	     m_Port.Encoding = Encoding.GetEncoding("Windows-1252");
	     m_Port.DataReceived+=new SerialDataReceivedEventHandler(m_Port_DataReceived);
	}
	#endregion

	#region EventHandler
	/// <summary>
	/// The handlers and the buffered text are taken under lock(this), and the handlers run after
	/// the lock is released.
	/// </summary>
	void m_Port_DataReceived(object sender, SerialDataReceivedEventArgs e) {
	     EventHandler<EventArgs<string>> lheReceive;
	     EventHandler<EventArgs<byte[]>> lheReceiveRaw;
	     string received;
	     byte[] data;
	     string decoded;
	     lock(this) {
		  lheReceive = this.OnReceiveData;
		  lheReceiveRaw = this.OnReceiveDataRaw;
		  received=m_Port.ReadExisting();
	     }
	     // Windows-1252 maps each byte to one char, so this recovers the bytes received; a
	     // three-byte UTF-8 sequence arrives as three chars and becomes one character on the next
	     // line.
	     data=m_Port.Encoding.GetBytes(received);
	     decoded=m_Encode.GetString(data);
	     // Raw subscribers are called before text subscribers.
	     if (lheReceiveRaw != null) { 
		  lheReceiveRaw(this, new EventArgs<byte[]>(data)); 
	     }
	     if (lheReceive != null) { 
		  lheReceive(this, new EventArgs<string>(decoded)); 
	     } 

	}
	/// <summary>
	/// 接続状態のプロパティ
	/// </summary>
	public bool Connected {
	     get { return m_Port.IsOpen; }
	     // Only a real change opens or closes the port and raises ConnectionChange; setting the
	     // current state does nothing.
	     set {
		  if (value && (!m_Port.IsOpen)) {
		       m_Port.Open();
		       ProcessConnectionChange(value);
		  }
		  else if (!value && m_Port.IsOpen) {
		       m_Port.Close();
		       ProcessConnectionChange(value);
		  }
	     }
	}
	public Encoding Encode {
	     get { return m_Encode; }
	     set { m_Encode = value; }
	}
	public event EventHandler<EventArgs<bool>> ConnectionChange;
	public event EventHandler<EventArgs<string>> OnError;
	public event EventHandler<EventArgs<string>> OnReceiveData;
	public event EventHandler<EventArgs<byte[]>> OnReceiveDataRaw;

	public int BufferSize {
	     get { return m_BufferSize; }
	     set {
		  // Zero or a negative value throws ArgumentException and leaves the old size in place.
		  if (value > 0) {
		       m_BufferSize = value;
		  }
		  else { 
		       throw new ArgumentException(); 
		  }
	     }
	}

	#endregion

	#region Function
	/// <summary>
	/// RS-232Cを使用して別端末に接続する
	/// </summary>
	public void Connect(double timeout_in_sec){
	     Connect();
	}
	/// <summary>
	/// Unlike setting Connected, this opens the port without raising ConnectionChange.
	/// </summary>
	public void Connect() {
	     m_Port.Open();
	 }
	/// <summary>
	/// RS-232Cを使用して文字列を送信する。
	/// </summary>
	/// <param name="message"></param>
	public void Send(string message){
	     try{
		  // Uses m_Encode rather than the port encoding, so the bytes sent match how received
		  // bytes are decoded.
		  byte[] buffer=m_Encode.GetBytes(message);
		  m_Port.Write(buffer,0,buffer.Length);
	     }
	     catch(Exception e){
		  ProcessError(e);
	     }
	}
	public void Send(byte[] buffer) {
	     try {
		  m_Port.Write(buffer,0,buffer.Length);
	     }
	     catch (Exception e) {
		  ProcessError(e);
	     }
	}
	public void Disconnect() {
	     m_Port.Close();
	}
	public string Name {
	     get { return  m_Port.PortName; }
	}
	#endregion

	#region IDisposable メンバ

	public void Dispose() {
	     // m_Port is null if Initialize never ran, and Dispose then does nothing.
	     if(m_Port!=null){
		  if (m_Port.IsOpen) {
		       m_Port.Close();
		  }
		  m_Port.Dispose();
	     }
	} 
	#endregion

	#region Protected
	/// <summary>
	/// Logs to the console and to trace, then hands the text to OnError; with no subscriber, e is
	/// rethrown to the caller of Send.
	/// </summary>
	protected void ProcessError(Exception e) {
	     Console.WriteLine(e.ToString());
	     System.Diagnostics.Trace.TraceInformation(e.ToString());
	     EventHandler<EventArgs<string>> lheError;
	     lock (this) { lheError = OnError; }
	     if (lheError != null)
	     { lheError(this, new EventArgs<string>(e.ToString())); }
	     else { throw e; }
	}
	protected void ProcessConnectionChange(bool connected) {
	     EventHandler<EventArgs<bool>> lheConnection;
	     lock (this) { lheConnection = ConnectionChange; }
	     if (lheConnection != null)
	     { lheConnection(this, new EventArgs<bool>(connected)); }
	     // Handlers run before this close; when called from the Connected setter, the port is
	     // already closed.
	     if (connected == false) {
		  m_Port.Close();
	     }
	}
	#endregion

     }
}
