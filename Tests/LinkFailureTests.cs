using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using DRARIRA.Pattern.FountainConnection;
using netDumbster.smtp;
using Xunit;

namespace DRARIRA.Tests
{
    public class LinkFailureTests : ServiceTest
    {
        private readonly string _eventLog = Path.Combine(Path.GetTempPath(), "fountain-eventlog-" + Guid.NewGuid());

        private int Entries(string text)
        {
            string log = Path.Combine(_eventLog, "Enlight");
            return Directory.Exists(log) ? Directory.GetFiles(log).Count(f => File.ReadAllText(f).Contains(text)) : 0;
        }

        [Fact]
        public void FailedSendIsLoggedAndMailedOnceAfterASuccess()
        {
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + _eventLog);
            using (SimpleSmtpServer smtp = SimpleSmtpServer.Start(25))
            {
                Client.SetCRIOAddress(Localhost, LocalPort, 0);
                CRio.Send(new byte[3], 3, new IPEndPoint(Localhost, LocalPort));
                Thread.Sleep(500);

                Client.SendValveCommand("OFF", L("*"), CommandPriority.patterns);
                for (int i = 0; i < 50 && smtp.ReceivedEmailCount == 0; i++)
                    Thread.Sleep(100);
                Assert.Equal(1, smtp.ReceivedEmailCount);
                Assert.Equal("HELP! I can't talk to the cRIO!", smtp.ReceivedEmail[0].Headers["Subject"]);
                Assert.Contains("Invalid argument", smtp.ReceivedEmail[0].MessageParts[0].BodyData);
                Assert.Equal(1, Entries("Sent e-mail"));
                Assert.Equal(1, Entries("exception occured while sending a packet"));

                Client.SendValveCommand("OFF", L("*"), CommandPriority.patterns);
                Thread.Sleep(1000);
                Assert.Equal(1, smtp.ReceivedEmailCount);
                Assert.Equal(2, Entries("exception occured while sending a packet"));

                smtp.Stop();
                CRio.Send(new byte[3], 3, new IPEndPoint(Localhost, LocalPort));
                Thread.Sleep(500);
                Client.SendValveCommand("OFF", L("*"), CommandPriority.patterns);
                for (int i = 0; i < 50 && Entries("sending a status e-mail") == 0; i++)
                    Thread.Sleep(100);
                Assert.Equal(1, Entries("sending a status e-mail"));
            }
        }
    }
}
