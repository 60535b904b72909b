/*
 * Request body holding a new session comment, which defaults to empty rather than null.
 */
namespace CentralizedAPI.Requests
{
    public class ChangeSessionCommentRequest
    {
        public string Comment { get; set; } = "";
    }
}
