// Stand-in for the SMTP server that the bug report is mailed through (BugReporter): EHLO, STARTTLS
// with its own certificate, AUTH LOGIN (any account), MAIL, RCPT, DATA, QUIT. Each mail is kept as
// an .eml file in SMTP_MAILBOX (default: smtp-mailbox in the temp folder), where the certificate is
// kept too (cert.pem: the client trusts it through SSL_CERT_FILE).
using System;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

static class Smtp
{
    public static readonly string Mailbox = Environment.GetEnvironmentVariable("SMTP_MAILBOX") ?? Path.Combine(Path.GetTempPath(), "smtp-mailbox");
    static readonly X509Certificate2 Certificate = LoadCertificate();

    public static void Serve(Stream stream)
    {
        bool secure = false;
        string from = "", to = "";
        Write(stream, "220 localhost ESMTP stand-in");
        for (string line; (line = ReadLine(stream)) != null; )
        {
            string verb = line.Split(' ')[0].ToUpperInvariant();
            if (verb == "EHLO")
                Write(stream, secure ? "250-localhost\r\n250 AUTH LOGIN" : "250-localhost\r\n250 STARTTLS");
            else if (verb == "HELO" || verb == "NOOP" || verb == "RSET") Write(stream, "250 OK");
            else if (verb == "STARTTLS" && !secure)
            {
                Write(stream, "220 Ready to start TLS");
                var ssl = new SslStream(stream);
                ssl.AuthenticateAsServer(Certificate);
                stream = ssl;
                secure = true;
            }
            else if (verb == "AUTH" && secure)
            {
                if (line.Split(' ').Length < 3) { Write(stream, "334 VXNlcm5hbWU6"); ReadLine(stream); }
                Write(stream, "334 UGFzc3dvcmQ6");
                ReadLine(stream);
                Write(stream, "235 Authentication successful");
            }
            else if (verb == "MAIL" && secure) { from = line.Substring(line.IndexOf(':') + 1).Trim(); Write(stream, "250 OK"); }
            else if (verb == "RCPT" && secure) { to += line.Substring(line.IndexOf(':') + 1).Trim() + " "; Write(stream, "250 OK"); }
            else if (verb == "DATA" && secure)
            {
                Write(stream, "354 End data with <CR><LF>.<CR><LF>");
                var mail = new StringBuilder();
                for (string l; (l = ReadLine(stream)) != null && l != "."; ) mail.Append(l.StartsWith("..") ? l.Substring(1) : l).Append("\r\n");
                Directory.CreateDirectory(Mailbox);
                string file = Path.Combine(Mailbox, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".eml");
                File.WriteAllText(file, mail.ToString());
                Console.Error.WriteLine("mail from " + from + " to " + to.Trim() + " kept in " + file);
                Write(stream, "250 OK");
            }
            else if (verb == "QUIT") { Write(stream, "221 Bye"); return; }
            else Write(stream, secure ? "502 Command not implemented" : "530 Must issue a STARTTLS command first");
        }
    }

    // The same certificate for every start, so that a client that trusts it once keeps trusting it.
    static X509Certificate2 LoadCertificate()
    {
        Directory.CreateDirectory(Mailbox);
        string pfx = Path.Combine(Mailbox, "cert.pfx");
        if (!File.Exists(pfx))
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName("localhost");
            names.AddIpAddress(System.Net.IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            using var cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(10));
            File.WriteAllBytes(pfx, cert.Export(X509ContentType.Pfx));
            File.WriteAllText(Path.Combine(Mailbox, "cert.pem"), cert.ExportCertificatePem() + "\n");
        }
        return X509CertificateLoader.LoadPkcs12FromFile(pfx, null);
    }

    static void Write(Stream stream, string reply)
    {
        stream.Write(Encoding.ASCII.GetBytes(reply + "\r\n"));
        stream.Flush();
    }

    static string ReadLine(Stream stream)
    {
        var line = new StringBuilder();
        int b;
        while ((b = stream.ReadByte()) >= 0 && b != '\n')
            if (b != '\r') line.Append((char)b);
        return b < 0 && line.Length == 0 ? null : line.ToString();
    }
}
