/*
 * Carries a customization identifier, which is Guid.Empty until one is set.
 */
using System;

namespace Common.Client.Models
{
    public class BlobInfos
    {
        public Guid CustomizationId { get; set; } = Guid.Empty;
    }
}
