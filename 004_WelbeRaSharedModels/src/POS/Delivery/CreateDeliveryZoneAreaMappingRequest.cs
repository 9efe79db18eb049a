/*
 * Requests a single link between one delivery zone and one area, both given by id.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.POS.Delivery
{
    public class CreateDeliveryZoneAreaMappingRequest
    {
        [Required]
        public Guid DeliveryZoneId { get; set; }

        [Required]
        public Guid AreaId { get; set; }
    }
}
