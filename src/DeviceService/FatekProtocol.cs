/*
 * Sends read and write commands to a PLC over TCP in an ASCII frame format. ReadMixedData and
 * WriteMixedData build the command data, and Send opens a new connection for each command and
 * writes one frame. A background thread then reads the reply up to ETX, checks its checksum and
 * echoed header, and passes the remaining text to a callback. The callback turns that text into an
 * address-to-value dictionary and raises the matching event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceService
{
    /// <summary>
    /// 永宏(Fatek)PLC命令码
    /// </summary>
    public enum CommandCode
    {
        ReadMixedData = 0x48,
        WriteMixedData = 0x49
    }

    /// <summary>
    /// 永宏(Fatek)PLC通讯协议（TCP）。
    /// 帧：STX、站号(2位十六进制)、命令码(2位)、数据、校验和(之前所有字节和的低字节，2位)、ETX；
    /// 回复在命令码后多一个错误码字符，'0'为无错误。
    /// 连接与发送在调用者线程，出错直接抛给调用者；回复在后台线程等待，超时为止，完成事件也在该线程触发。
    /// </summary>
    public class FatekProtocol
    {
        const byte STX = 0x02;
        const byte ETX = 0x03;
        /// <summary>
        /// Read timeout in milliseconds, applied to every single-byte read of the reply.
        /// </summary>
        const int TimeOut = 3000;

        public event NetWork.ReceiveEvent.PLCRespondHandler ReadMixedDataComplete;
        public event NetWork.ReceiveEvent.PLCRespondHandler WriteMixedDataComplete;
        public event NetWork.ReceiveEvent.PLCRespondHandler ReadSeriesDataComplete;

        /// <summary>
        /// 混合读取：收到无错误的完整回复时，以 地址→值(十六进制字符串) 触发ReadMixedDataComplete
        /// </summary>
        public void ReadMixedData(string ip, int port, string stationNo, CommandCode code, string[] addresses)
        {
            // The data is the address count as two hex digits followed by the addresses written
            // back to back. For example, "D00100" and "DR00102" give "02D00100DR00102".
            Send(ip, port, stationNo, code, addresses.Length.ToString("X2") + string.Concat(addresses), reply =>
            {
                // A reply is accepted only if its first character is '0' and its length is exactly
                // 1 plus the value widths. For the two addresses above that is 1+4+8 = 13
                // characters. Otherwise no event is raised.
                if (reply == null || reply[0] != '0' || reply.Length != 1 + addresses.Sum(a => ValueLength(a)))
                    return;
                Dictionary<string, string> values = new Dictionary<string, string>();
                // Position 0 holds the error code, so values start at position 1 and are cut out
                // in address order.
                int pos = 1;
                foreach (string address in addresses)
                {
                    int len = ValueLength(address);
                    values[address] = reply.Substring(pos, len);
                    pos += len;
                }
                ReadMixedDataComplete?.Invoke(this, values);
            });
        }

        /// <summary>
        /// 混合写入：pairs每行为 地址、值；以回复的错误码触发WriteMixedDataComplete，无有效回复时集合为空
        /// </summary>
        public void WriteMixedData(string ip, int port, string stationNo, CommandCode code, string[,] pairs)
        {
            // Addresses and values are appended exactly as given, with no separator and no
            // padding, so each value must already have the width its address expects.
            StringBuilder data = new StringBuilder(pairs.GetLength(0).ToString("X2"));
            for (int i = 0; i < pairs.GetLength(0); i++)
                data.Append(pairs[i, 0]).Append(pairs[i, 1]);
            Send(ip, port, stationNo, code, data.ToString(), reply =>
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                if (reply != null)
                    result["ErrorCode"] = reply.Substring(0, 1);
                WriteMixedDataComplete?.Invoke(this, result);
            });
        }

        /// <summary>
        /// 值的位数：7位地址(DR/DD)为8位，6位寄存器为4位，5位接点为1位
        /// </summary>
        private static int ValueLength(string address)
        {
            // Any address that is neither 6 nor 7 characters long counts as a one-digit contact,
            // and this changes the reply length the reader expects.
            return address.Length == 7 ? 8 : address.Length == 6 ? 4 : 1;
        }

        /// <summary>
        /// 组帧：STX + 内容 + 校验和 + ETX
        /// </summary>
        private static byte[] Frame(string body)
        {
            // Worked sum: STX (2) plus the body "0148" ('0'=48, '1'=49, '4'=52, '8'=56) gives 207,
            // written as "CF". Only the low byte is kept, in uppercase hex.
            int sum = STX;
            foreach (char c in body)
                sum += c;
            return Encoding.ASCII.GetBytes((char)STX + body + (sum & 0xFF).ToString("X2") + (char)ETX);
        }

        /// <summary>
        /// 发送命令，在后台线程等待回复；handler收到回复中命令码之后、校验和之前的部分，无有效回复时为null
        /// </summary>
        private void Send(string ip, int port, string stationNo, CommandCode code, string data, Action<string> handler)
        {
            // The head is the station number plus the command code, and the reply must echo it
            // back. For example, station "01" with WriteMixedData gives "0149".
            string head = stationNo + ((int)code).ToString("X2");
            TcpClient client = new TcpClient();
            // Connect and Write run on the caller's thread. A refused connection therefore throws
            // here, and no thread is started and no callback is made.
            client.Connect(ip, port);
            NetworkStream stream = client.GetStream();
            byte[] frame = Frame(head + data);
            stream.Write(frame, 0, frame.Length);
            Thread thread = new Thread(() =>
            {
                string reply = null;
                // The thread owns the client and disposes it once the reply has been read or the
                // read has failed, before the handler is called.
                using (client)
                {
                    try
                    {
                        stream.ReadTimeout = TimeOut;
                        StringBuilder sb = new StringBuilder();
                        int b;
                        // Bytes are read one at a time until ETX or the end of the stream. A
                        // timeout raises IOException, which is caught, so the handler still
                        // receives null.
                        while ((b = stream.ReadByte()) >= 0 && b != ETX)
                            sb.Append((char)b);
                        string text = sb.ToString();
                        // The reply must start with STX and be long enough for STX, the head, one
                        // error character and two checksum digits. Its checksum must rebuild the
                        // same frame, and it must echo this command's head. The handler then gets
                        // the text between the head and the checksum, starting with the error
                        // code.
                        if (b == ETX && text.Length >= head.Length + 4 && text[0] == STX
                            && Encoding.ASCII.GetString(Frame(text.Substring(1, text.Length - 3))) == text + (char)ETX
                            && text.Substring(1, head.Length) == head)
                            reply = text.Substring(1 + head.Length, text.Length - 3 - head.Length);
                    }
                    catch (System.IO.IOException)
                    {
                    }
                }
                handler(reply);
            });
            // As a background thread, it does not keep the process alive while waiting for a
            // reply.
            thread.IsBackground = true;
            thread.Start();
        }
    }
}

namespace DeviceService.NetWork
{
    public class ReceiveEvent
    {
        /// <summary>
        /// PLC回复事件：pointValue为 地址→值
        /// </summary>
        public delegate void PLCRespondHandler(object sender, Dictionary<string, string> pointValue);
    }
}
