/*
 * Names the alert to resolve by Id, with optional notes of at most 500 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;
namespace WelbeRa.Shared.Models.Inventory.StockAlerts
{
    public class ResolveAlertRequest
    {
        [Required]
        public Guid Id { get; set; }
        
        [MaxLength(500)]
        public string? ResolutionNotes { get; set; }
    }
}
