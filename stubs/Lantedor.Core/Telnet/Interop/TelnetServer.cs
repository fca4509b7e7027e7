// Stub (maker's library): the debug telnet server of a process; it listens on this machine's loopback port.
using System.Net;
using System.Net.Sockets;

namespace Lantedor.Telnet.Interop
{
    public class TelnetServer
    {
        public const int DefaultPort = 2323;

        public static TelnetServer Instance { get; } = new TelnetServer();

        public int Port { get; private set; }

        public void StartServer(ushort port)
        {
            lock (this)
            {
                if (Port != 0)
                    return;
                new TcpListener(IPAddress.Loopback, port).Start();
                Port = port;
            }
        }
    }
}
