// Stand-in for SQL Server (which can't be had here): a small server on 127.0.0.1 that speaks as much
// of SQL Server's wire protocol (TDS 7.4) as the program's SqlClient uses, and keeps no data itself.
// Each stored-procedure call becomes a call of the PostgreSQL function of the same name (Npgsql).
// Usage: mono SqlServer.exe [--port 1433] [--pg "Host=127.0.0.1;Port=5432;Username=postgres"]
// The database is the one the client logs in to (Initial Catalog).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    class Program
    {
        static void Main(string[] args)
        {
            int port = 1433;
            string pg = "Host=127.0.0.1;Port=5432;Username=postgres";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--pg") pg = args[i + 1];
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new Session(client, pg).Run()) { IsBackground = true }.Start();
            }
        }
    }
}
