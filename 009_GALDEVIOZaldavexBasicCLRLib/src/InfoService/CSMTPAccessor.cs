using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Mail;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.BasicCLRLib.InfoService
{
    [ComVisible(true),Guid("607384D7-1811-4595-B12B-26FE17A98F7F"), ClassInterface(ClassInterfaceType.None)]
    public class CSMTPAccessor : CAMInterOpLib.ISMTPAccessor
    {
        public CSMTPAccessor()
        {
        }
        /// <summary>
        /// Returns before delivery. The result is only logged in the completion callback. Both
        /// sender and recipient are u_strSendTo.
        /// </summary>
        public void SendSmtpMessage([In] string u_strMessage,
            [In] string u_strHost,[In] string u_strSendTo,[In] string u_strSubject,
            [In] string u_strBody, [In] string u_strUsername, [In] string u_strPassword, 
            [In] sbyte u_boUseImpersonation, [In] int u_inCommunicationTypeSMTP, [In] int u_inPort)
        {

            SmtpClient oSmtpClient = new SmtpClient();
            // will actually send the email through the smtp host.
            oSmtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
            // sets SSL mail option
            if (u_inCommunicationTypeSMTP == (int)ECommunicationTypeSMTP.SSL)
            {
                // Only the value 1 enables it; any other value leaves SSL off.
                oSmtpClient.EnableSsl = true; // SSL/TLS aktivieren
            }
            // sets smtp port if geiven: default SMTP port ist port 25
            if (u_inPort != 25)
            {
                // With 25, the SmtpClient default port is kept.
                oSmtpClient.Port = u_inPort;
            }
            oSmtpClient.UseDefaultCredentials = false;
            // host name of smtp server.
            oSmtpClient.Host = u_strHost;
            // this might need to be your email and password
            if (System.Convert.ToBoolean(u_boUseImpersonation))
            {
                // Any nonzero u_boUseImpersonation sends these credentials. With zero, none are
                // sent, because UseDefaultCredentials is false.
                oSmtpClient.Credentials = new NetworkCredential(u_strUsername, u_strPassword);
            }
            string strSendFrom = u_strSendTo;
            string strSendTo = u_strSendTo;
            MailMessage oMailMessage = new MailMessage(strSendFrom,strSendTo);
            // only the first line of the subject is used as the mail subject
            string sMessageSubject = u_strSubject;
            // "Alarm\r\nDetails" gives the subject "Alarm".
            if (sMessageSubject.IndexOf(Environment.NewLine) != -1)
            {
                sMessageSubject = sMessageSubject.Remove(sMessageSubject.IndexOf(Environment.NewLine));
            }
            oMailMessage.Subject = sMessageSubject;
            oMailMessage.Body = u_strBody;
            // add the handler that will send the message.
            oSmtpClient.SendCompleted += new SendCompletedEventHandler(SendInfoServiceCompletedCallback);
            // The callback casts UserState back to MailMessage for its log text, so it has to stay
            // the message.
            Object userState = oMailMessage;
            // I don't want this to be a synchronous operation so I am using the SendAsync method.
            oSmtpClient.SendAsync(oMailMessage, userState);
            // dispose this mail message and inner attachments
            oMailMessage.Attachments.Dispose();
        }

        private static void SendInfoServiceCompletedCallback(object sender, AsyncCompletedEventArgs e)
        {
            MailMessage oMailMessage = (MailMessage)e.UserState;
            string sMessageSubject = oMailMessage.Subject;
            string sSentToUser = oMailMessage.To.ToString();
            if (e.Cancelled)
            {
               ArionGlobals.LOGFORBASE(string.Format("InfoService SMTP-Client has canceled to sent the message '{0}' to user {1}",sMessageSubject,sSentToUser));
               return;
            }
            if (e.Error != null)
            {
                ArionGlobals.LOGFORBASE(string.Format("InfoService SMTP-Client failed to sent the message '{0}' to user {1}, sending error: {2}", sMessageSubject, sSentToUser,e.Error.ToString()));
                return;
            }
            ArionGlobals.LOGFORBASE(string.Format("InfoService SMTP-Client has successfully sent the message '{0}' to user {1}", sMessageSubject, sSentToUser));
          
        }

      }
}
