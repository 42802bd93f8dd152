// Stand-in for a camera (a device, not rebuilt): it listens on this machine, answers "OK" to a call
// it knows and "ERROR unknown call NAME" to any other, one line "call TAB value TAB callValue" per
// connection. Usage: mono CameraStandIn.exe PORT CALL [CALL ...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CameraStandIn
{
    public class Camera
    {
        private readonly TcpListener _Listener;
        private readonly HashSet<string> _Calls;
        /// <summary>Each call line received, as sent.</summary>
        public readonly List<string> Received = new List<string>();

        public Camera(int port, IEnumerable<string> calls)
        {
            _Listener = new TcpListener(IPAddress.Loopback, port);
            _Calls = new HashSet<string>(calls);
        }

        public int Port => ((IPEndPoint)_Listener.LocalEndpoint).Port;

        public void Start()
        {
            _Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop() => _Listener.Stop();

        private void Serve()
        {
            try
            {
                while (true)
                    using (TcpClient client = _Listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        string line = new StreamReader(stream, Encoding.UTF8).ReadLine() ?? "";
                        lock (Received) Received.Add(line);
                        string call = line.Split('\t')[0];
                        byte[] answer = Encoding.UTF8.GetBytes((_Calls.Contains(call) ? "OK" : "ERROR unknown call " + call) + "\n");
                        stream.Write(answer, 0, answer.Length);
                    }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public static void Main(string[] args)
        {
            string[] calls = new string[args.Length - 1];
            Array.Copy(args, 1, calls, 0, calls.Length);
            var camera = new Camera(int.Parse(args[0]), calls);
            camera.Start();
            Console.WriteLine("camera on 127.0.0.1:" + camera.Port + ", calls: " + string.Join(", ", calls));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
