/*
 * Links many areas to one delivery zone; MinLength(1) makes an empty AreaIds list fail validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.POS.Delivery
{
    public class BulkCreateAreaMappingsRequest
    {
        [Required]
        public Guid DeliveryZoneId { get; set; }

        [Required]
        [MinLength(1)]
        public List<Guid> AreaIds { get; set; } = new();
    }
}
