using System.Text.RegularExpressions;

using Microsoft.Extensions.Logging;
using Microsoft.Maui.Media;

using WelbeRa.App.Shared.Services.Voice;

namespace WelbeRa.App.Services.Voice;

/// <summary>
/// Reads the confirmation summary back after a voice order. Uses MAUI Essentials
/// <see cref="TextToSpeech"/>; failures are logged and never surfaced to callers.
/// </summary>
public sealed class MauiVoiceSpeaker : IVoiceSpeaker
{
    /// <summary>
    /// This preference is stored without the StorageScope prefix, so the setting is shared by all
    /// environments. It defaults to on.
    /// </summary>
    private const string EnabledKey = "voice_order_readback";
    private static readonly Regex ArabicRx = new(@"\p{IsArabic}", RegexOptions.CultureInvariant);

    private readonly ILogger<MauiVoiceSpeaker> _logger;
    private CancellationTokenSource? _cts;
    private IEnumerable<Locale>? _locales;

    public MauiVoiceSpeaker(ILogger<MauiVoiceSpeaker> logger) => _logger = logger;

    public bool IsEnabled
    {
        get => Preferences.Default.Get(EnabledKey, defaultValue: true);
        set
        {
            Preferences.Default.Set(EnabledKey, value);
            // Turning read-back off also silences any speech already under way.
            if (!value)
            {
                Stop();
            }
        }
    }

    public async Task SpeakAsync(string text)
    {
        if (!IsEnabled || string.IsNullOrWhiteSpace(text))
        {
            return;
        }

        // A new read-back cancels the previous one, so only the latest confirmation is spoken.
        Stop();
        var cts = new CancellationTokenSource();
        _cts = cts;

        try
        {
            var options = new SpeechOptions { Volume = 1.0f, Locale = await PickLocaleAsync(text) };
            await TextToSpeech.Default.SpeakAsync(text, options, cts.Token);
        }
        catch (OperationCanceledException)
        {
            // Shopper moved on; read-back is a convenience, not a requirement.
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Voice order read-back failed");
        }
        finally
        {
            // _cts is cleared only if it still belongs to this call. A newer SpeakAsync may
            // already have replaced it and must keep its own source.
            if (ReferenceEquals(_cts, cts))
            {
                _cts = null;
            }

            cts.Dispose();
        }
    }

    public void Stop()
    {
        try
        {
            _cts?.Cancel();
        }
        catch (ObjectDisposedException)
        {
            // Concurrent caller disposed it first — already stopped.
        }
    }

    /// <summary>
    /// Non-Arabic text speaks with the engine's default voice. Arabic text gets an
    /// Arabic voice when one is installed, otherwise the default voice is used.
    /// </summary>
    private async Task<Locale?> PickLocaleAsync(string text)
    {
        // Any single Arabic character is enough to ask for an Arabic voice.
        if (!ArabicRx.IsMatch(text))
        {
            return null;
        }

        try
        {
            // The voice list is fetched once and cached. A failed fetch is not cached, so it is
            // tried again next time.
            _locales ??= await TextToSpeech.Default.GetLocalesAsync();
            // Takes the first voice whose language starts with "ar", whatever the region. Returns
            // null, meaning the default voice, when none is installed.
            return _locales.FirstOrDefault(l => l.Language.StartsWith("ar", StringComparison.OrdinalIgnoreCase));
        }
        catch (Exception ex)
        {
            _logger.LogDebug(ex, "Speech voices could not be listed");
            return null;
        }
    }
}
