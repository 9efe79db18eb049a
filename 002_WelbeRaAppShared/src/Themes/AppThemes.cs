/*
 * Builds MudBlazor themes for two colour schemes, blue and purple, each in a light and a dark
 * variant, and GetTheme picks one from a ColorScheme value and a dark-mode flag. Every theme
 * property is expression-bodied, so each read constructs a new MudTheme. Each theme fills only the
 * palette for its own mode: PaletteLight for light themes and PaletteDark for dark ones. All four
 * themes point at the same Typography and LayoutProperties objects declared at the bottom. Within
 * a mode, the blue and purple palettes share their status colours (Info, Success, Warning, Error)
 * and differ mainly in primary, tertiary, background, surface and line colours.
 */
using WelbeRa.App.Shared.Services;
using MudBlazor;

namespace WelbeRa.App.Shared.Themes;

/// <summary>
/// Predefined theme configurations for MudBlazor
/// </summary>
public static class AppThemes
{
    /// <summary>
    /// Blue light theme configuration
    /// </summary>
    public static MudTheme BlueLightTheme => new()
    {
        PaletteLight = new PaletteLight
        {
            Primary = "#2563eb",
            PrimaryContrastText = "#ffffff",
            Secondary = "#64748b",
            SecondaryContrastText = "#ffffff",
            Tertiary = "#3b82f6",
            TertiaryContrastText = "#ffffff",
            Info = "#0ea5e9",
            InfoContrastText = "#ffffff",
            Success = "#22c55e",
            SuccessContrastText = "#ffffff",
            Warning = "#f59e0b",
            WarningContrastText = "#ffffff",
            Error = "#ef4444",
            ErrorContrastText = "#ffffff",
            Dark = "#1e293b",
            DarkContrastText = "#ffffff",
            TextPrimary = "#1e293b",
            TextSecondary = "#64748b",
            TextDisabled = "#94a3b8",
            Background = "#f8fafc",
            Surface = "#ffffff",
            DrawerBackground = "#ffffff",
            DrawerText = "#1e293b",
            AppbarBackground = "#2563eb",
            AppbarText = "#ffffff",
            LinesDefault = "#e2e8f0",
            LinesInputs = "#cbd5e1",
            TableLines = "#e2e8f0",
            TableStriped = "#f8fafc",
            Divider = "#e2e8f0",
            DividerLight = "#f1f5f9",
            ActionDefault = "#64748b",
            ActionDisabled = "#cbd5e1",
            ActionDisabledBackground = "#f1f5f9",
            HoverOpacity = 0.04
        },
        Typography = DefaultTypography,
        LayoutProperties = DefaultLayout
    };

    /// <summary>
    /// Blue dark theme configuration
    /// </summary>
    public static MudTheme BlueDarkTheme => new()
    {
        PaletteDark = new PaletteDark
        {
            Primary = "#3b82f6",
            PrimaryContrastText = "#ffffff",
            Secondary = "#94a3b8",
            SecondaryContrastText = "#ffffff",
            Tertiary = "#60a5fa",
            TertiaryContrastText = "#ffffff",
            Info = "#38bdf8",
            InfoContrastText = "#ffffff",
            Success = "#34d399",
            SuccessContrastText = "#ffffff",
            Warning = "#fbbf24",
            WarningContrastText = "#ffffff",
            Error = "#f87171",
            ErrorContrastText = "#ffffff",
            Dark = "#0f172a",
            DarkContrastText = "#ffffff",
            TextPrimary = "#f1f5f9",
            TextSecondary = "#cbd5e1",
            TextDisabled = "#64748b",
            Background = "#0f172a",
            Surface = "#1e293b",
            DrawerBackground = "#1e293b",
            DrawerText = "#f1f5f9",
            AppbarBackground = "#1e293b",
            AppbarText = "#f1f5f9",
            LinesDefault = "#334155",
            LinesInputs = "#475569",
            TableLines = "#334155",
            TableStriped = "#1e293b",
            Divider = "#334155",
            DividerLight = "#475569",
            ActionDefault = "#cbd5e1",
            ActionDisabled = "#475569",
            ActionDisabledBackground = "#334155",
            HoverOpacity = 0.08
        },
        Typography = DefaultTypography,
        LayoutProperties = DefaultLayout
    };

    /// <summary>
    /// Purple light theme configuration
    /// </summary>
    public static MudTheme PurpleLightTheme => new()
    {
        PaletteLight = new PaletteLight
        {
            Primary = "#9333ea",
            PrimaryContrastText = "#ffffff",
            Secondary = "#64748b",
            SecondaryContrastText = "#ffffff",
            Tertiary = "#a855f7",
            TertiaryContrastText = "#ffffff",
            Info = "#0ea5e9",
            InfoContrastText = "#ffffff",
            Success = "#22c55e",
            SuccessContrastText = "#ffffff",
            Warning = "#f59e0b",
            WarningContrastText = "#ffffff",
            Error = "#ef4444",
            ErrorContrastText = "#ffffff",
            Dark = "#1e293b",
            DarkContrastText = "#ffffff",
            TextPrimary = "#1e293b",
            TextSecondary = "#64748b",
            TextDisabled = "#94a3b8",
            Background = "#faf5ff",
            Surface = "#ffffff",
            DrawerBackground = "#ffffff",
            DrawerText = "#1e293b",
            AppbarBackground = "#9333ea",
            AppbarText = "#ffffff",
            LinesDefault = "#e9d5ff",
            LinesInputs = "#d8b4fe",
            TableLines = "#e9d5ff",
            TableStriped = "#faf5ff",
            Divider = "#e9d5ff",
            DividerLight = "#f3e8ff",
            ActionDefault = "#64748b",
            ActionDisabled = "#cbd5e1",
            ActionDisabledBackground = "#f3e8ff",
            HoverOpacity = 0.04
        },
        Typography = DefaultTypography,
        LayoutProperties = DefaultLayout
    };

    /// <summary>
    /// Purple dark theme configuration
    /// </summary>
    public static MudTheme PurpleDarkTheme => new()
    {
        PaletteDark = new PaletteDark
        {
            Primary = "#a855f7",
            PrimaryContrastText = "#ffffff",
            Secondary = "#94a3b8",
            SecondaryContrastText = "#ffffff",
            Tertiary = "#c084fc",
            TertiaryContrastText = "#ffffff",
            Info = "#38bdf8",
            InfoContrastText = "#ffffff",
            Success = "#34d399",
            SuccessContrastText = "#ffffff",
            Warning = "#fbbf24",
            WarningContrastText = "#ffffff",
            Error = "#f87171",
            ErrorContrastText = "#ffffff",
            Dark = "#1e1b4b",
            DarkContrastText = "#ffffff",
            TextPrimary = "#f5f3ff",
            TextSecondary = "#ddd6fe",
            TextDisabled = "#a78bfa",
            Background = "#1e1b4b",
            Surface = "#2e1065",
            DrawerBackground = "#2e1065",
            DrawerText = "#f5f3ff",
            AppbarBackground = "#2e1065",
            AppbarText = "#f5f3ff",
            LinesDefault = "#4c1d95",
            LinesInputs = "#5b21b6",
            TableLines = "#4c1d95",
            TableStriped = "#2e1065",
            Divider = "#4c1d95",
            DividerLight = "#5b21b6",
            ActionDefault = "#ddd6fe",
            ActionDisabled = "#5b21b6",
            ActionDisabledBackground = "#4c1d95",
            HoverOpacity = 0.08
        },
        Typography = DefaultTypography,
        LayoutProperties = DefaultLayout
    };

    /// <summary>
    /// Gets the appropriate theme based on color scheme and dark mode preference
    /// </summary>
    public static MudTheme GetTheme(ColorScheme colorScheme, bool isDarkMode)
    {
        // Blue and Purple branch on isDarkMode, so GetTheme(ColorScheme.Purple, true) returns
        // PurpleDarkTheme. Any other ColorScheme value, including an integer cast to the enum,
        // falls to BlueLightTheme even when isDarkMode is true, so such a caller gets a light
        // palette. A new scheme needs its own arm here; otherwise it silently maps to blue light.
        // Because the properties build a new object on every read, two calls with the same
        // arguments return distinct MudTheme instances.
        return colorScheme switch
        {
            ColorScheme.Blue => isDarkMode ? BlueDarkTheme : BlueLightTheme,
            ColorScheme.Purple => isDarkMode ? PurpleDarkTheme : PurpleLightTheme,
            _ => BlueLightTheme
        };
    }

    #region Shared Configuration

    /// <summary>
    /// These settings are read through the theme properties on each access, so they are initialized
    /// by then. A theme turned into a static field initializer placed above this one would read
    /// null here, since static field initializers run in declaration order. One instance is shared
    /// by every theme returned, so changing a returned theme's Typography changes all of them.
    /// Sizes are in rem, relative to the root font size. With a 16px root, Default is 14px, and H1
    /// is 40px with a unitless 1.2 line height, giving a 48px line box. The browser uses the first
    /// installed font in FontFamily. Button TextTransform "none" keeps button labels in the casing
    /// they are written in.
    /// </summary>
    private static readonly Typography DefaultTypography = new()
    {
        Default = new Default
        {
            FontFamily = ["-apple-system", "BlinkMacSystemFont", "Segoe UI", "Roboto", "Oxygen", "Ubuntu", "sans-serif"],
            FontSize = ".875rem",
            FontWeight = 400,
            LineHeight = 1.5,
            LetterSpacing = ".00938em"
        },
        H1 = new H1
        {
            FontSize = "2.5rem",
            FontWeight = 600,
            LineHeight = 1.2
        },
        H2 = new H2
        {
            FontSize = "2rem",
            FontWeight = 600,
            LineHeight = 1.3
        },
        H3 = new H3
        {
            FontSize = "1.75rem",
            FontWeight = 600,
            LineHeight = 1.3
        },
        H4 = new H4
        {
            FontSize = "1.5rem",
            FontWeight = 600,
            LineHeight = 1.4
        },
        H5 = new H5
        {
            FontSize = "1.25rem",
            FontWeight = 600,
            LineHeight = 1.4
        },
        H6 = new H6
        {
            FontSize = "1rem",
            FontWeight = 600,
            LineHeight = 1.5
        },
        Subtitle1 = new Subtitle1
        {
            FontSize = "1rem",
            FontWeight = 500,
            LineHeight = 1.75
        },
        Subtitle2 = new Subtitle2
        {
            FontSize = ".875rem",
            FontWeight = 500,
            LineHeight = 1.57
        },
        Body1 = new Body1
        {
            FontSize = "1rem",
            FontWeight = 400,
            LineHeight = 1.5
        },
        Body2 = new Body2
        {
            FontSize = ".875rem",
            FontWeight = 400,
            LineHeight = 1.43
        },
        Button = new Button
        {
            FontSize = ".875rem",
            FontWeight = 500,
            LineHeight = 1.75,
            TextTransform = "none"
        },
        Caption = new Caption
        {
            FontSize = ".75rem",
            FontWeight = 400,
            LineHeight = 1.66
        },
        Overline = new Overline
        {
            FontSize = ".75rem",
            FontWeight = 400,
            LineHeight = 2.66
        }
    };

    /// <summary>
    /// As with DefaultTypography, this single instance is assigned to every theme, so a change to
    /// one theme's LayoutProperties changes all of them. The 8px radius applies to components that
    /// use the theme's default border radius.
    /// </summary>
    private static readonly LayoutProperties DefaultLayout = new()
    {
        DefaultBorderRadius = "8px"
    };

    #endregion
}
