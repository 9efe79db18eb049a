/*
 * Holds the filters and sorting options used by several report DTOs, each of which creates a fresh
 * instance by default.
 */
using System;

namespace WelbeRa.Shared.Models.Inventory.Reports
{
    public class ReportParametersDto
    {
        /// <summary>
        /// Both dates read the UTC clock at construction, so the default window is the month before
        /// creation. AddMonths clamps the day, so an instance built on the 31st after a 30-day
        /// month starts on that month's 30th.
        /// </summary>
        public DateTime StartDate { get; set; } = DateTime.UtcNow.AddMonths(-1);
        public DateTime EndDate { get; set; } = DateTime.UtcNow;
        public Guid? WarehouseId { get; set; }
        public Guid? ProductCategoryId { get; set; }
        public Guid? ProductId { get; set; }
        public bool IncludeInactiveProducts { get; set; } = false;
        public bool IncludeZeroStock { get; set; } = true;
        public string? TenantId { get; set; }
        public string SortBy { get; set; } = "Name";
        public bool SortDescending { get; set; } = false;
        public string? MovementType { get; set; }
    }
}
