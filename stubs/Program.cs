// Stand-in for the six company-directory sites: an HTTP proxy on 127.0.0.1 that answers their
// addresses itself, plain or, after CONNECT, over TLS with the certificate that cert.sh made.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace StandIn
{
    /// <summary>
    /// dotnet Sites.dll PORT DATA.txt CERT.pfx
    /// </summary>
    public static class Program
    {
        private static Sites sites;

        private static X509Certificate2 certificate;

        public static void Main(string[] args)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            sites = new Sites(Company.Load(args[1]));
            certificate = X509CertificateLoader.LoadPkcs12FromFile(args[2], "");
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("stand-in sites listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client));
            }
        }

        private static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    Stream stream = client.GetStream();
                    string[] arrRequest = ReadHead(stream)[0].Split(' ');
                    string sUrl = arrRequest[1];
                    if (arrRequest[0] == "CONNECT")
                    {
                        Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                        SslStream sslStream = new SslStream(stream);
                        sslStream.AuthenticateAsServer(certificate);
                        stream = sslStream;
                        sUrl = "https://" + sUrl.Split(':')[0] + ReadHead(stream)[0].Split(' ')[1];
                    }
                    // Only CONNECT is told apart from other methods, so a HEAD or POST gets the
                    // same full page a GET would, unlike a server that follows HTTP, which sends
                    // no body in answer to HEAD.
                    Reply reply = sites.Answer(new Uri(sUrl));
                    Console.WriteLine(reply.iStatus + " " + sUrl);
                    byte[] arrBody = reply.encoding.GetBytes(reply.sBody);
                    string sHead = "HTTP/1.1 " + reply.iStatus + (reply.iStatus == 200 ? " OK" : reply.iStatus == 302 ? " Found" : " Not Found")
                        + "\r\nContent-Type: text/html; charset=" + reply.encoding.WebName + "\r\nContent-Length: " + arrBody.Length
                        + (reply.sLocation != null ? "\r\nLocation: " + reply.sLocation : "") + "\r\nConnection: close\r\nProxy-Connection: close\r\n\r\n";
                    Write(stream, Encoding.ASCII.GetBytes(sHead));
                    Write(stream, arrBody);
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine("failed: " + exception.Message);
            }
        }

        /// <summary>
        /// The request line and headers, up to the blank line.
        /// </summary>
        private static string[] ReadHead(Stream stream)
        {
            StringBuilder head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n"))
            {
                int iByte = stream.ReadByte();
                if (iByte < 0)
                {
                    throw new IOException("connection closed");
                }
                head.Append((char)iByte);
            }
            return head.ToString().Split("\r\n");
        }

        private static void Write(Stream stream, byte[] arrData)
        {
            stream.Write(arrData, 0, arrData.Length);
            stream.Flush();
        }
    }
}
