// Stands in for the SmtpClient of the class library that Unity ships: .NET's own, except that a
// host named in UNITY_HOST_MAP is reached at its mapped address, as WWW does for web requests.
// It is in the global namespace, so the scripts' SmtpClient finds it before System.Net.Mail's.
using System;
using System.Net.Mail;

public class SmtpClient : System.Net.Mail.SmtpClient
{
    public new void Send(MailMessage message)
    {
        Uri mapped = UnityEngine.WWW.MapHost(new Uri("smtp://" + Host + ":" + Port));
        Host = mapped.Host;
        Port = mapped.Port;
        base.Send(message);
    }
}
