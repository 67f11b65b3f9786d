// STAND-IN for the activation service, which is a licence server. It ALWAYS REFUSES: each request's
// DYZO is answered with EML, PID and SK2 echoed and NOD and VSK "0". No setting, argument or key
// makes it accept.
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;

namespace ActivationService
{
    class Program
    {
        /// <summary>
        /// Listens on the address given as the argument, by default CATAPPUrl of src/App.config.
        /// </summary>
        static void Main(string[] args)
        {
            string szUrl = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["CATAPPUrl"];
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(szUrl);
            listener.Start();
            Console.WriteLine("Activation service stand-in (always refuses) on " + szUrl);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string szReply = "";
                try
                {
                    JsonElement request = JsonDocument.Parse(new StreamReader(context.Request.InputStream).ReadToEnd()).RootElement.GetProperty("DYZO");
                    szReply = JsonSerializer.Serialize(new
                    {
                        DYZO = new
                        {
                            EML = request.GetProperty("EML").GetString(),
                            PID = request.GetProperty("PID").GetString(),
                            SK2 = request.GetProperty("SK2").GetString(),
                            NOD = "0",
                            VSK = "0"
                        }
                    });
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 400;
                }
                byte[] buffer = Encoding.UTF8.GetBytes(szReply);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(buffer, 0, buffer.Length);
                context.Response.Close();
            }
        }
    }
}
