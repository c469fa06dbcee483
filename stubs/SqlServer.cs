// Stand-in for SQL Server, which can't be had here; not the real server.
// It listens on 127.0.0.1:1433, speaks as much TDS as Mono's System.Data.SqlClient uses for the
// site's pages, and runs each statement it gets, its parameters bound by name, on the SQLite
// database file named on its command line.
// Build: mcs -r:Mono.Data.Sqlite -r:System.Data stubs/SqlServer.cs; run: mono stubs/SqlServer.exe FILE
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

class SqlServer
{
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static string database;

    static void Main(string[] args)
    {
        database = "Data Source=" + args[0];
        TcpListener listener = new TcpListener(IPAddress.Loopback, 1433);
        listener.Start();
        while (true)
        {
            NetworkStream stream = listener.AcceptTcpClient().GetStream();
            new Thread(() => Serve(stream)).Start();
        }
    }

    // Answers each request of one connection until the client closes it.
    static void Serve(NetworkStream stream)
    {
        try
        {
            byte type;
            byte[] request;
            while ((request = Receive(stream, out type)) != null)
            {
                MemoryStream reply = new MemoryStream();
                BinaryWriter w = new BinaryWriter(reply, Encoding.Unicode);
                try
                {
                    if (type == 0x12) // PRELOGIN: VERSION, and ENCRYPTION not supported
                        w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 11, 0, 0, 0, 0, 0, 2 });
                    else if (type == 0x10) // LOGIN7
                        LoginAck(w);
                    else if (type == 0x01) // SQL batch: ALL_HEADERS, then the statement
                    {
                        int headers = BitConverter.ToInt32(request, 0);
                        Execute(w, Encoding.Unicode.GetString(request, headers, request.Length - headers), new List<SqliteParameter>());
                    }
                    else if (type == 0x03) // RPC
                        ExecuteSql(w, new BinaryReader(new MemoryStream(request), Encoding.Unicode));
                    else
                        throw new NotSupportedException("TDS request type " + type);
                }
                catch (Exception e)
                {
                    reply.SetLength(0);
                    Error(w, e.Message);
                }
                w.Flush();
                Send(stream, reply.ToArray());
            }
        }
        catch (IOException) { }
        finally { stream.Close(); }
    }

    // Reads one request, its packets joined; null once the client has closed the connection.
    static byte[] Receive(Stream stream, out byte type)
    {
        MemoryStream request = new MemoryStream();
        byte[] header = new byte[8];
        type = 0;
        do
        {
            if (!ReadFully(stream, header)) return null;
            byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
            if (!ReadFully(stream, body)) return null;
            request.Write(body, 0, body.Length);
        } while ((header[1] & 0x01) == 0);
        type = header[0];
        return request.ToArray();
    }

    static bool ReadFully(Stream stream, byte[] buffer)
    {
        int n = 0, k;
        while (n < buffer.Length && (k = stream.Read(buffer, n, buffer.Length - n)) > 0) n += k;
        return n == buffer.Length;
    }

    // Sends one reply (type 0x04) in packets of at most 4096 bytes.
    static void Send(Stream stream, byte[] reply)
    {
        int offset = 0;
        do
        {
            int n = Math.Min(4096 - 8, reply.Length - offset);
            byte[] packet = new byte[n + 8];
            packet[0] = 0x04;
            packet[1] = (byte)(offset + n == reply.Length ? 0x01 : 0x00);
            packet[2] = (byte)((n + 8) >> 8);
            packet[3] = (byte)(n + 8);
            Array.Copy(reply, offset, packet, 8, n);
            stream.Write(packet, 0, packet.Length);
            offset += n;
        } while (offset < reply.Length);
    }

    static void LoginAck(BinaryWriter w)
    {
        string program = "SqlServer stand-in";
        w.Write((byte)0xAD);
        w.Write((short)(1 + 4 + 1 + program.Length * 2 + 4));
        w.Write((byte)1);
        w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        w.Write((byte)program.Length);
        w.Write(program.ToCharArray());
        w.Write(new byte[] { 11, 0, 0, 0 });
        w.Write((byte)0xE3); // ENVCHANGE: the SQL collation
        w.Write((short)8);
        w.Write((byte)7);
        w.Write((byte)Collation.Length);
        w.Write(Collation);
        w.Write((byte)0);
        Done(w, 0x00, 0);
    }

    // sp_executesql: the statement, its declarations, then the named parameters.
    static void ExecuteSql(BinaryWriter w, BinaryReader r)
    {
        r.ReadBytes(r.ReadInt32() - 4); // ALL_HEADERS
        r.ReadBytes(6); // 0xFFFF, procedure id 10, option flags
        string sql = null;
        List<SqliteParameter> parameters = new List<SqliteParameter>();
        while (r.BaseStream.Position < r.BaseStream.Length)
        {
            string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            r.ReadByte(); // status
            byte type = r.ReadByte();
            object value;
            if (type == 0xE7) // NVARCHAR: max length, collation, length, UTF-16
            {
                r.ReadBytes(7);
                int length = r.ReadUInt16();
                value = length == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
            }
            else if (type == 0x26) // INTN: max length, length, little-endian value
            {
                r.ReadByte();
                int length = r.ReadByte();
                value = length == 0 ? null : length == 8 ? (object)r.ReadInt64() : r.ReadInt32();
            }
            else
                throw new NotSupportedException("parameter type " + type);
            if (sql == null) sql = (string)value;
            else if (name != "") parameters.Add(new SqliteParameter(name, value));
        }
        Execute(w, sql, parameters);
    }

    // Runs one statement on SQLite: a result set as NVARCHAR columns, or the rows it changed.
    static void Execute(BinaryWriter w, string sql, List<SqliteParameter> parameters)
    {
        using (SqliteConnection connection = new SqliteConnection(database))
        {
            connection.Open();
            SqliteCommand command = new SqliteCommand(sql, connection);
            command.Parameters.AddRange(parameters.ToArray());
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                long rows = 0;
                if (reader.FieldCount > 0)
                {
                    w.Write((byte)0x81); // COLMETADATA
                    w.Write((short)reader.FieldCount);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        w.Write(0); // user type
                        w.Write((short)0x0001); // nullable
                        w.Write((byte)0xE7);
                        w.Write((short)8000);
                        w.Write(Collation);
                        w.Write((byte)reader.GetName(i).Length);
                        w.Write(reader.GetName(i).ToCharArray());
                    }
                    for (; reader.Read(); rows++)
                    {
                        w.Write((byte)0xD1); // ROW
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            string value = reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i));
                            w.Write((ushort)(value == null ? 0xFFFF : value.Length * 2));
                            if (value != null) w.Write(value.ToCharArray());
                        }
                    }
                }
                else
                    rows = reader.RecordsAffected;
                Done(w, 0x10, rows);
            }
        }
    }

    static void Error(BinaryWriter w, string message)
    {
        w.Write((byte)0xAA);
        w.Write((short)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + 1 + 4));
        w.Write(50000); // number
        w.Write((byte)1); // state
        w.Write((byte)16); // class
        w.Write((short)message.Length);
        w.Write(message.ToCharArray());
        w.Write((byte)0); // server name
        w.Write((byte)0); // procedure name
        w.Write(0); // line
        Done(w, 0x02, 0);
    }

    static void Done(BinaryWriter w, short status, long rows)
    {
        w.Write((byte)0xFD);
        w.Write(status);
        w.Write((short)0);
        w.Write(rows);
    }
}
