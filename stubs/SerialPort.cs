// Stand-in for System.IO.Ports.SerialPort, built only where the OS is not Windows: under Mono on
// Linux a real port never raises DataReceived. Only the members the program calls; Open attaches
// to the stand-in instrument on PortName, Write hands it the text and each reply comes back as
// one DataReceived (or one a line, when the instrument says so), raised on another thread as a
// real port does.
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Threading;

namespace System.IO.Ports
{
    public delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

    public class SerialDataReceivedEventArgs : EventArgs
    {
    }

    public class SerialPort : Component
    {
        StandIn.Instrument instrument;
        string received = "";

        public SerialPort(IContainer container)
        {
            container.Add(this);
        }

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; }
        public string NewLine { get; set; }
        public event SerialDataReceivedEventHandler DataReceived;

        public bool IsOpen
        {
            get { return instrument != null; }
        }

        public void Open()
        {
            StandIn.Instrument attached = StandIn.Instrument.Current;
            if (attached == null || attached.PortName != PortName)
                throw new IOException("The port '" + PortName + "' does not exist.");
            if (attached.PortInUse)
                throw new UnauthorizedAccessException("Access to the port '" + PortName + "' is denied.");
            instrument = attached;
        }

        public void Close()
        {
            instrument = null;
        }

        public void Write(string text)
        {
            if (instrument == null)
                throw new InvalidOperationException("The port is closed.");
            string reply = instrument.Receive(text);
            if (reply == "")
                return;
            if (!instrument.ReplyByLines)
            {
                lock (this)
                    received += reply;
                ThreadPool.QueueUserWorkItem(delegate { RaiseDataReceived(); });
                return;
            }
            // A line at a time, as a slow link hands a reply on: every line has its own
            // DataReceived, and all of them come before Write returns.
            ManualResetEvent done = new ManualResetEvent(false);
            ThreadPool.QueueUserWorkItem(delegate
            {
                foreach (Match line in Regex.Matches(reply, "[^\n]*\n"))
                {
                    lock (this)
                        received += line.Value;
                    RaiseDataReceived();
                }
                done.Set();
            });
            done.WaitOne();
        }

        void RaiseDataReceived()
        {
            SerialDataReceivedEventHandler handler = DataReceived;
            if (handler != null)
                handler(this, new SerialDataReceivedEventArgs());
        }

        public string ReadExisting()
        {
            lock (this)
            {
                string text = received;
                received = "";
                return text;
            }
        }
    }
}
