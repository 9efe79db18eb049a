/*
 * Describes one zone's fee, minimum order, delivery time and active flag, with ranges that reject
 * negative money and times under one minute; a new item defaults to 30 minutes.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.POS.Delivery
{
    public class BranchZoneSettingItem
    {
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
    }
}
