/*
 * Declares an internal contract for models that carry settable creation and last-update times.
 */
using System;

namespace CentralizedAPI.Models
{
    interface ITimestampable
    {
        DateTime CreatedAt { get; set; }
        DateTime UpdatedAt { get; set; }
    }
}
