namespace CentralizedAPI.Responses
{
    /// <summary>
    /// Error details in the problem-details form the API answers with.
    /// </summary>
    public class ExceptionResponse
    {
        public string type { get; set; }
        public string title { get; set; }
        public int status { get; set; }
    }
}
