using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TelteRio
{
    /// <summary>
    /// Keeps one agent running: the first instance listens on the loopback, a later start hands over to it and exits.
    /// </summary>
    public static class SingleInstance
    {
        private const int Port = 47615;
        private const byte ShowWindow = 1;
        private const byte ReloadOnly = 0;

        private static TcpListener _listener;

        /// <summary>Raised in the first instance when a later one starts; true when the window must be shown.</summary>
        public static event Action<bool> SecondInstanceStarted;

        public static bool Start()
        {
            try
            {
                _listener = new TcpListener(IPAddress.Loopback, Port);
                _listener.Start();
            }
            catch (SocketException)
            {
                return false;
            }

            new Thread(Listen) { Name = "SingleInstanceThread", IsBackground = true }.Start();

            return true;
        }

        public static void Stop()
        {
            _listener.Stop();
        }

        public static void ShowFirstInstance()
        {
            CallFirstInstance(ShowWindow);
        }

        public static void ShowFirstInstanceHide()
        {
            CallFirstInstance(ReloadOnly);
        }

        private static void CallFirstInstance(byte request)
        {
            using (var client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, Port);
                client.GetStream().WriteByte(request);
            }
        }

        private static void Listen()
        {
            try
            {
                while (true)
                {
                    using (var client = _listener.AcceptTcpClient())
                    {
                        var request = client.GetStream().ReadByte();

                        if (SecondInstanceStarted != null)
                        {
                            SecondInstanceStarted(request == ShowWindow);
                        }
                    }
                }
            }
            catch (SocketException)
            {
                // the listener was stopped
            }
        }
    }
}
