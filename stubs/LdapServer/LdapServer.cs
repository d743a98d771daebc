// Stand-in for a directory server (Active Directory), which can't be had here: an LDAP listener on
// 127.0.0.1 that answers simple bind requests for the one account it is given, for
// DravaNo.ADUserAuthentication. Usage: LdapServer <port> <user name> <password>
// A bind succeeds when its name is that user, alone or as DOMAIN\user or user@domain, and its password
// matches; any other bind gets invalidCredentials (49). The stand-in holds no directory objects: a
// search after a successful bind finds none, a search on a connection not bound gets operationsError (1).
// Unbind closes the connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

class LdapServer
{
    static string strUser, strPassword;

    static void Main(string[] args)
    {
        strUser = args[1];
        strPassword = args[2];
        TcpListener objListener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        objListener.Start();
        while (true)
        {
            TcpClient objClient = objListener.AcceptTcpClient();
            new Thread(() => Serve(objClient)) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient objClient)
    {
        using (objClient)
        using (NetworkStream objStream = objClient.GetStream())
        {
            bool boolBound = false;
            try
            {
                while (true)
                {
                    // LDAPMessage ::= SEQUENCE { messageID INTEGER, protocolOp, controls [0] OPTIONAL }
                    byte[] bytMessage = ReadElement(objStream, out int intTag);
                    if (bytMessage == null) return;
                    int intPos = 0;
                    int intMessageID = (int)ReadInteger(bytMessage, ref intPos);
                    byte[] bytOp = ReadTlv(bytMessage, ref intPos, out int intOpTag);
                    if (intOpTag == 0x60)
                    {
                        // BindRequest ::= [APPLICATION 0] SEQUENCE { version, name, authentication }
                        int intOpPos = 0;
                        ReadInteger(bytOp, ref intOpPos);
                        string strName = Encoding.UTF8.GetString(ReadTlv(bytOp, ref intOpPos, out _));
                        byte[] bytAuth = ReadTlv(bytOp, ref intOpPos, out int intAuthTag);
                        boolBound = intAuthTag == 0x80 && NameIsUser(strName) && Encoding.UTF8.GetString(bytAuth) == strPassword;
                        Console.Error.WriteLine("bind " + strName + (boolBound ? " accepted" : " refused"));
                        // BindResponse ::= [APPLICATION 1] LDAPResult
                        Reply(objStream, intMessageID, 0x61, boolBound ? 0 : 49);
                    }
                    else if (intOpTag == 0x63)
                    {
                        // SearchRequest: SearchResultDone ::= [APPLICATION 5] LDAPResult
                        Reply(objStream, intMessageID, 0x65, boolBound ? 0 : 1);
                    }
                    else if (intOpTag == 0x42)
                    {
                        // UnbindRequest
                        return;
                    }
                    else
                    {
                        Console.Error.WriteLine("unanswered operation 0x" + intOpTag.ToString("x2"));
                        return;
                    }
                }
            }
            catch (IOException) { }
        }
    }

    // LDAPMessage { messageID, [APPLICATION intOpTag] LDAPResult { resultCode, matchedDN, diagnosticMessage } }
    static void Reply(Stream objStream, int intMessageID, int intOpTag, int intResultCode)
    {
        byte[] bytResult = Concat(Tlv(0x0A, new byte[] { (byte)intResultCode }), Tlv(0x04, new byte[0]), Tlv(0x04, new byte[0]));
        byte[] bytReply = Tlv(0x30, Concat(Tlv(0x02, IntegerBytes(intMessageID)), Tlv(intOpTag, bytResult)));
        objStream.Write(bytReply, 0, bytReply.Length);
    }

    static bool NameIsUser(string strName)
    {
        int intSlash = strName.LastIndexOf('\\');
        if (intSlash >= 0) strName = strName.Substring(intSlash + 1);
        int intAt = strName.IndexOf('@');
        if (intAt >= 0) strName = strName.Substring(0, intAt);
        return string.Equals(strName, strUser, StringComparison.OrdinalIgnoreCase);
    }

    // Reads one BER element from the stream: its tag, then its contents; null at end of stream.
    static byte[] ReadElement(Stream objStream, out int intTag)
    {
        intTag = objStream.ReadByte();
        if (intTag < 0) return null;
        int intLength = objStream.ReadByte();
        if ((intLength & 0x80) != 0)
        {
            int intCount = intLength & 0x7F;
            intLength = 0;
            for (int i = 0; i < intCount; i++) intLength = (intLength << 8) | ReadByte(objStream);
        }
        byte[] bytContents = new byte[intLength];
        for (int intRead = 0; intRead < intLength; )
        {
            int n = objStream.Read(bytContents, intRead, intLength - intRead);
            if (n <= 0) throw new IOException("connection closed");
            intRead += n;
        }
        return bytContents;
    }

    static int ReadByte(Stream objStream)
    {
        int b = objStream.ReadByte();
        if (b < 0) throw new IOException("connection closed");
        return b;
    }

    static byte[] ReadTlv(byte[] bytData, ref int intPos, out int intTag)
    {
        using (MemoryStream objStream = new MemoryStream(bytData, intPos, bytData.Length - intPos))
        {
            byte[] bytContents = ReadElement(objStream, out intTag);
            intPos += (int)objStream.Position;
            return bytContents;
        }
    }

    static long ReadInteger(byte[] bytData, ref int intPos)
    {
        byte[] bytValue = ReadTlv(bytData, ref intPos, out _);
        long lngValue = (sbyte)bytValue[0];
        for (int i = 1; i < bytValue.Length; i++) lngValue = (lngValue << 8) | bytValue[i];
        return lngValue;
    }

    static byte[] IntegerBytes(int intValue)
    {
        List<byte> lstBytes = new List<byte>(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(intValue)));
        while (lstBytes.Count > 1 && ((lstBytes[0] == 0 && lstBytes[1] < 0x80) || (lstBytes[0] == 0xFF && lstBytes[1] >= 0x80))) lstBytes.RemoveAt(0);
        return lstBytes.ToArray();
    }

    static byte[] Tlv(int intTag, byte[] bytContents)
    {
        List<byte> lstBytes = new List<byte> { (byte)intTag };
        if (bytContents.Length < 0x80) lstBytes.Add((byte)bytContents.Length);
        else
        {
            byte[] bytLength = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(bytContents.Length));
            lstBytes.Add(0x84);
            lstBytes.AddRange(bytLength);
        }
        lstBytes.AddRange(bytContents);
        return lstBytes.ToArray();
    }

    static byte[] Concat(params byte[][] arrParts)
    {
        List<byte> lstBytes = new List<byte>();
        foreach (byte[] bytPart in arrParts) lstBytes.AddRange(bytPart);
        return lstBytes.ToArray();
    }
}
