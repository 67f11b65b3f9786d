/*
 * Drives the helper's network, launch and pipe paths against real processes: the activation
 * service built beside the tests, the MainProgram executable that logs its argument, and a named
 * pipe server in the test itself. Tests that read the store first rebuild it through
 * StoreTests.NewDatabase.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xunit;

namespace ActKey.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Runs action while the stand-in service of stubs/ActivationService listens at CATAPPUrl.
        /// </summary>
        static void WithService(Action action)
        {
            Process service = Process.Start(Path.Combine(AppContext.BaseDirectory, "ActivationService"));
            try
            {
                // Polls up to 100 times at 100 ms, about ten seconds, then runs action whether or
                // not the service answered, so the action's own assertion reports a service that
                // never came up.
                for (int i = 0; i < 100 && !GlobalClass.CheckConnection(); i++)
                    Thread.Sleep(100);
                action();
            }
            finally
            {
                // Kill and WaitForExit run even when action throws, so the listener is gone before
                // the next test checks or binds the address.
                service.Kill();
                service.WaitForExit();
            }
        }

        [Fact]
        public void CheckConnectionTellsWhetherTheServiceAnswers()
        {
            WithService(() => Assert.True(GlobalClass.CheckConnection()));
            // WithService has killed the process by now, so the same check must fail.
            Assert.False(GlobalClass.CheckConnection());
        }

        [Fact]
        public void CallWebServiceGetsTheRefusalWithTheKeyEchoed()
        {
            Request_Response_Webservice req_res = new Request_Response_Webservice();
            DYZO data = new DYZO()
            {
                EML = "0",
                PID = "PID",
                SK2 = "K-1"
            };
            string szres = null;
            WithService(() => szres = req_res.CallWebService(JsonConvert.SerializeObject(new GetDetailsJson_CATAPPINFO<DYZO>(data)), req_res.CATAPPUrl()));
            JsonStructures Details = JsonConvert.DeserializeObject<JsonStructures>(szres);
            Assert.Equal("K-1", Details.DYZO.SK2);
            Assert.Equal("0", Details.DYZO.NOD);
        }

        [Fact]
        public void PtsResetsARefusedLicenceAndTellsTheMainProgram()
        {
            string szLog = Path.Combine(AppContext.BaseDirectory, "MainProgram.log");
            File.Delete(szLog);
            // The row starts accepted, with NOD 365, and CPATH points at the MainProgram
            // executable. Only a refused reply can then bring CNOD to 0, and the launch writes to
            // the log.
            StoreTests.NewDatabase("INSERT INTO CACINF VALUES ('101', 'App', '" + Path.Combine(AppContext.BaseDirectory, "MainProgram") + "', 'K', '365', '1', '1', '1');");
            WithService(() => new Account_Activat().PTSUpdateDb("101", "PID", "PTS"));
            Assert.Equal("0", new SqlLiteDataBase().ExecuteScalar("SELECT CNOD FROM CACINF where COPID='101'"));
            string szText = "";
            // The main program is started without waiting for it, so the log is polled for up to
            // ten seconds until its line ends.
            for (int i = 0; i < 100 && !szText.EndsWith("\n"); i++)
            {
                Thread.Sleep(100);
                if (File.Exists(szLog))
                    szText = File.ReadAllText(szLog);
            }
            Assert.Equal("+0+101\n", szText);
        }

        [Fact]
        public async Task SendMessagemioWritesToThePipeOfTheWindowName()
        {
            StoreTests.NewDatabase("INSERT INTO CACINF (COPID, CWNAME) VALUES ('101', 'ActKey Test App');");
            SendMessageToexe obj_send = new SendMessageToexe();
            // The server is created before SendMessagemio runs, which gives that method two
            // seconds to connect. Its name matches CWNAME because name "" makes the method look
            // the name up.
            using (NamedPipeServerStream pipe = new NamedPipeServerStream("ActKey Test App", PipeDirection.In))
            {
                Task<bool> sent = Task.Run(() => obj_send.SendMessagemio("", "101", "SOLO"));
                pipe.WaitForConnection();
                Assert.Equal("101 SOLO", new StreamReader(pipe).ReadLine());
                Assert.True(await sent);
            }
            // The server is disposed, so nothing listens; Connect times out and the call returns
            // false instead of throwing.
            Assert.False(obj_send.SendMessagemio("", "101", "SOLO"));
        }

        [Fact]
        public void SuccessLinkEscapesItsValues()
        {
            Assert.EndsWith("?opid=10%261&key=A%26B%3DC%20D", new Account_Activat().sendSuccessLink("10&1", "A&B=C D"));
        }
    }
}
