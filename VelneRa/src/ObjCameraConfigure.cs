using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

/// <summary>
/// Sends one configuration call to a camera over TCP: a line "call TAB value TAB callValue"; the
/// camera answers "OK", or "ERROR" and its reason. State is 0 after an OK, 1 after a refusal and
/// -1 when the camera cannot be reached; GetError gives the reason.
/// </summary>
public static class ObjCameraConfigure
{
    public static int TimeoutMilliseconds = 3000;
    public static int State;
    private static string _Error = "";

    public static void Add(string camera, int port, string call, string value, string callValue)
    {
        try
        {
            using (var client = new TcpClient())
            {
                if (!client.ConnectAsync(camera, port).Wait(TimeoutMilliseconds))
                    throw new IOException("The camera " + camera + ":" + port + " does not answer.");
                client.ReceiveTimeout = TimeoutMilliseconds;
                NetworkStream stream = client.GetStream();
                byte[] request = Encoding.UTF8.GetBytes(call + "\t" + value + "\t" + callValue + "\n");
                stream.Write(request, 0, request.Length);
                string answer = new StreamReader(stream, Encoding.UTF8).ReadLine() ?? "ERROR no answer";
                State = answer == "OK" ? 0 : 1;
                _Error = State == 0 ? "" : answer.StartsWith("ERROR") ? answer.Substring(5).Trim() : answer;
            }
        }
        catch (Exception ex)
        {
            State = -1;
            _Error = (ex.InnerException ?? ex).Message;
        }
    }

    public static string GetError()
    {
        return _Error;
    }
}
