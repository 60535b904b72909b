/*
 * Declares an internal contract for models identified by a settable integer Id.
 */
namespace CentralizedAPI.Models
{
    interface IModel
    {
        int Id { get; set; }
    }
}
