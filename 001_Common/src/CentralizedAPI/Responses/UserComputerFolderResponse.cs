namespace CentralizedAPI.Responses
{
    public class UserComputerFolderResponse
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int? ParentId { get; set; }
        public int UserId { get; set; }
    }
}
