// Stand-in for the Fatek PLC (a device that can't be had here), not the PLC's own software.
// It listens on 127.0.0.1 at the port given and answers the two commands the program sends:
// 48 (read mixed data) and 49 (write mixed data), from a register table kept in memory.
// A register never written reads 0; writes are kept until the stand-in stops. A frame with a
// bad checksum, or any other command, gets a reply with a non-zero error code.
// Run: mono FatekPlc.exe 5500
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace FatekPlc
{
    public class PlcServer
    {
        const char STX = '\x02', ETX = '\x03';
        /// <summary>Register table: address → value.</summary>
        public readonly ConcurrentDictionary<string, long> Registers = new ConcurrentDictionary<string, long>();
        TcpListener listener;

        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            new PlcServer().Start(port);
            Console.WriteLine("Fatek PLC stand-in listening on 127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        new Thread(() => Serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { } // listener stopped
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                StringBuilder frame = new StringBuilder();
                int b;
                try
                {
                    while ((b = stream.ReadByte()) >= 0)
                    {
                        if (b == STX) frame.Clear();
                        frame.Append((char)b);
                        if (b != ETX) continue;
                        byte[] reply = Encoding.ASCII.GetBytes(Answer(frame.ToString()));
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (Exception) { } // connection reset or a frame too short to answer: drop it
            }
        }

        /// <summary>Answers one frame STX station command data checksum ETX.</summary>
        string Answer(string frame)
        {
            string station = frame.Substring(1, 2), command = frame.Substring(3, 2);
            string body = frame.Substring(1, frame.Length - 4);
            if (Checksum(STX + body) != frame.Substring(frame.Length - 3, 2))
                return Reply(station, command, "2", "");
            string data = body.Substring(4);
            try
            {
                if (command == "48") return Reply(station, command, "0", Read(data));
                if (command == "49") { Write(data); return Reply(station, command, "0", ""); }
                return Reply(station, command, "4", "");
            }
            catch (Exception)
            {
                return Reply(station, command, "3", "");
            }
        }

        /// <summary>Data: count (2 hex) then addresses; gives each value in order.</summary>
        string Read(string data)
        {
            int count = Convert.ToInt32(data.Substring(0, 2), 16), pos = 2;
            StringBuilder values = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                string address = NextAddress(data, ref pos);
                long value;
                Registers.TryGetValue(address, out value);
                int width = Width(address);
                values.Append((value & (width == 8 ? 0xFFFFFFFFL : width == 4 ? 0xFFFFL : 1L)).ToString("X" + width));
            }
            return values.ToString();
        }

        /// <summary>Data: count (2 hex) then each address followed by its value.</summary>
        void Write(string data)
        {
            int count = Convert.ToInt32(data.Substring(0, 2), 16), pos = 2;
            for (int i = 0; i < count; i++)
            {
                string address = NextAddress(data, ref pos);
                int width = Width(address);
                Registers[address] = long.Parse(data.Substring(pos, width), NumberStyles.HexNumber);
                pos += width;
            }
        }

        /// <summary>
        /// DR/DD + 5 digits (32-bit) is 7 characters; R, D + 5 digits or W? + 4 digits is a
        /// 6-character register; any other letter + 4 digits is a 5-character discrete.
        /// </summary>
        static string NextAddress(string data, ref int pos)
        {
            bool twoLetters = char.IsLetter(data[pos + 1]);
            int length = twoLetters ? (data[pos] == 'D' ? 7 : 6) : (data[pos] == 'R' || data[pos] == 'D' ? 6 : 5);
            string address = data.Substring(pos, length);
            pos += length;
            return address;
        }

        static int Width(string address)
        {
            return address.Length == 7 ? 8 : address.Length == 6 ? 4 : 1;
        }

        static string Reply(string station, string command, string error, string data)
        {
            string text = STX + station + command + error + data;
            return text + Checksum(text) + ETX;
        }

        static string Checksum(string text)
        {
            int sum = 0;
            foreach (char c in text) sum += c;
            return (sum & 0xFF).ToString("X2");
        }
    }
}
