namespace WelbeRa.App.Shared.Services.Voice;

/// <summary>
/// Reads a voice order's confirmation back aloud; failures are never surfaced to callers.
/// </summary>
public interface IVoiceSpeaker
{
    /// <summary>Whether read-back is switched on; turning it off silences speech under way.</summary>
    bool IsEnabled { get; set; }

    /// <summary>Speaks <paramref name="text"/>, cancelling any read-back still under way.</summary>
    Task SpeakAsync(string text);

    /// <summary>Stops any read-back under way.</summary>
    void Stop();
}
