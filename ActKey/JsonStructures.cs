namespace ActKey
{
    /// <summary>
    /// The fields of a request to and a reply from the activation service.
    /// </summary>
    public class DYZO
    {
        public string EML { get; set; }
        public string PID { get; set; }
        public string SK2 { get; set; }
        public string NOD { get; set; }
        public string VSK { get; set; }
    }

    /// <summary>
    /// A request: serialises as {"DYZO": data}.
    /// </summary>
    public class GetDetailsJson_CATAPPINFO<T>
    {
        public T DYZO { get; set; }

        public GetDetailsJson_CATAPPINFO(T data)
        {
            DYZO = data;
        }
    }

    /// <summary>
    /// The service's reply.
    /// </summary>
    public class JsonStructures
    {
        public DYZO DYZO { get; set; }
    }
}
