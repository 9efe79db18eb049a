using System.ComponentModel.DataAnnotations;
using WelbeRa.Shared.Contracts.Enums.Tenants;

namespace WelbeRa.Shared.Models.Tenants.Requests;

public class CreateTenantRequest
{
    /// <summary>
    /// Required; when Identifier is empty the login identifier is derived from this, so renaming
    /// before creation changes the derived identifier.
    /// </summary>
    public string Name { get; set; } = default!;

    /// <summary>
    /// Optional unique login identifier. When empty, the server derives one from <see cref="Name"/>.
    /// Editable by the tenant only at creation; change later via the platform cross-tenant edit.
    /// </summary>
    public string? Identifier { get; set; }
    public string? Description { get; set; }

    /// <summary>
    /// The currency this tenant defaults to for pricing, stored in the tenant's own DB.
    /// Always sent from the New tenant page; the server falls back to AED when empty.
    /// </summary>
    public Guid DefaultCurrencyId { get; set; }
    /// <summary>
    /// Only meaningful for a dedicated database; DatabaseStrategy, not this or UseSharedDatabase,
    /// decides the strategy.
    /// </summary>
    public string? ConnectionString { get; set; }
    /// <summary>
    /// Defaults to true to match the "Shared" default of DatabaseStrategy; keep the two defaults
    /// consistent.
    /// </summary>
    public bool UseSharedDatabase { get; set; } = true;
    /// <summary>
    /// "Shared" or "Isolated". Authoritative for the database strategy; when "Isolated" the
    /// application provisions a dedicated database and persists its connection string before
    /// seeding. "Shared" tenants write into the host's shared database.
    /// </summary>
    public string DatabaseStrategy { get; set; } = "Shared";

    /// <summary>
    /// Defaults to QSR; together with the selected modules it shapes what seeding produces.
    /// </summary>
    public BusinessType BusinessType { get; set; } = BusinessType.QSR;

    /// <summary>
    /// Which industry modules this tenant runs. The host database is the sole source for which modules
    /// a tenant uses and the Registry claims their permissions; each tenant's seeding copies the chosen
    /// modules' menu categories, workspaces and pages. Permissions are grouped by module here, so
    /// unselecting a module withholds every one of its permissions from the tenant.
    /// </summary>
    public List<ModuleCode> EnabledModules { get; set; } = new();

    /// <summary>
    /// Controls how aggressively the seeding service populates the new tenant with default records.
    ///   - Minimal: only required reference data (menu categories, printers, tables, delivery zones) — no sample products.
    ///   - Standard: adds a small curated set of sample products for fast-food / café / kiosk concepts.
    ///   - Rich:    seeds the full showcase catalogue across all categories for dine-in/casual-dining concepts.
    /// The business type and the selected modules influence what gets seeded.
    /// </summary>
    public SeedingPreference SeedingPreference { get; set; } = SeedingPreference.Standard;

    // ---- Reference data + initial-account toggles ----
    // Each flag controls which records get seeded into the new tenant's database. The seeding
    // service skips silently when its flag is off. The flags default to off, so the caller
    // opts into each set it wants seeded.
    public bool SeedMenuCategories { get; set; }
    /// <summary>
    /// Off by default like every flag here, so a caller that omits it gets no tables seeded.
    /// </summary>
    public bool SeedTables { get; set; }
    public bool SeedPrinters { get; set; }
    public bool SeedDeliveryZones { get; set; }
    public bool SeedSampleMenuItems { get; set; }
    /// <summary>
    /// DefaultBranchName and DefaultBranchCode only matter when this flag is set.
    /// </summary>
    public bool CreateDefaultBranch { get; set; }
    public string? DefaultBranchName { get; set; }
    public string? DefaultBranchCode { get; set; }

    // ---- Initial organisation administrator (optional) ----
    // Where supplied, the tenant's admin account (username, email, password) is created BEFORE the
    // seeding orchestrator runs, so the seeded branch, till, tables and tax get stamped
    // CreatedBy = organisation administrator instead of "system".
    // When blank, the tenant is provisioned WITHOUT an admin — the overriding tenant sets the first
    // organisation member up from the tenant's Members page later.
    public string? AdminEmail { get; set; }
    /// <summary>
    /// All admin fields are optional; leaving them blank provisions the tenant with no admin
    /// account.
    /// </summary>
    public string? AdminUsername { get; set; }
    public string? AdminName { get; set; }
    public string? AdminPassword { get; set; }
}
