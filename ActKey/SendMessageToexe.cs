using System;
using System.IO;
using System.IO.Pipes;

namespace ActKey
{
    public class SendMessageToexe
    {
        /// <summary>
        /// Writes opid and msg on one line to the named pipe name, or where name is empty, to the
        /// pipe named after the product's Window_Name. False where nothing listens within two
        /// seconds; it never throws, as its caller runs it on a thread with no catch.
        /// </summary>
        public bool SendMessagemio(string name, string opid, string msg)
        {
            try
            {
                if (name == "")
                {
                    CNameandWNameofapp appinfo = new CNameandWNameofapp();
                    foreach (_OPID_CName_WName_Data l in appinfo.GetDetails())
                    {
                        if (l._OPID == opid)
                            name = l.Window_Name;
                    }
                }
                using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", name, PipeDirection.Out))
                {
                    pipe.Connect(2000);
                    using (StreamWriter writer = new StreamWriter(pipe))
                    {
                        writer.WriteLine(opid + " " + msg);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
