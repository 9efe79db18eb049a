/*
 * Saves one branch's terms for a delivery zone: fee and minimum order must be non-negative,
 * delivery time at least one minute (30 by default), and an optional free-delivery threshold, also
 * non-negative, may be left null.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.POS.Delivery
{
    public class SaveBranchDeliveryZoneSettingRequest
    {
        [Required]
        public Guid BranchId { get; set; }

        [Required]
        public Guid DeliveryZoneId { get; set; }

        [Required]
        [Range(0, double.MaxValue)]
        public decimal DeliveryFee { get; set; }

        [Range(0, double.MaxValue)]
        public decimal MinimumOrderAmount { get; set; } = 0;

        [Range(1, int.MaxValue)]
        public int EstimatedDeliveryMinutes { get; set; } = 30;

        public bool IsActive { get; set; } = true;

        [Range(0, double.MaxValue)]
        public decimal? FreeDeliveryThreshold { get; set; }
    }
}
