/*
 * Records mono 16-bit PCM WAV at 16000 Hz through the injected audio manager and keeps one
 * recorder between calls. StartAsync creates it lazily, checks that the device can record, and
 * discards it if it cannot record or if starting throws. StopAsync copies the captured audio into
 * memory, deletes any temporary file and returns the bytes named order.wav with type audio/wav.
 * EnsurePermissionAsync always reports true.
 */
using Microsoft.Extensions.Logging;

using Plugin.Maui.Audio;

using WelbeRa.App.Shared.Services.Voice;

namespace WelbeRa.App.Services.Voice;

/// <summary>
/// Records the shopper's voice as 16 kHz / 16-bit mono PCM WAV via Plugin.Maui.Audio.
/// </summary>
public sealed class MauiVoiceRecorder : IVoiceRecorder
{
    /// <summary>
    /// The same options are used to create the recorder and for every start.
    /// </summary>
    private static readonly AudioRecorderOptions Options = new()
    {
        Encoding = Encoding.Wav,
        Channels = ChannelType.Mono,
        BitDepth = BitDepth.Pcm16bit,
        SampleRate = 16000,
        ThrowIfNotSupported = false,
    };

    private readonly IAudioManager _audioManager;
    private readonly ILogger<MauiVoiceRecorder> _logger;
    private IAudioRecorder? _recorder;

    public MauiVoiceRecorder(IAudioManager audioManager, ILogger<MauiVoiceRecorder> logger)
    {
        _audioManager = audioManager;
        _logger = logger;
    }

    public bool IsRecording => _recorder?.IsRecording ?? false;

    public Task<bool> EnsurePermissionAsync() => Task.FromResult(true);

    public async Task StartAsync()
    {
        // An existing recorder is reused; a new one is created only after a null reset.
        _recorder ??= _audioManager.CreateRecorder(Options);

        if (!_recorder.CanRecordAudio)
        {
            _recorder = null;
            throw new InvalidOperationException("This device cannot record audio.");
        }

        try
        {
            await _recorder.StartAsync(Options);
        }
        catch
        {
            // A recorder whose start threw must not be reused.
            _recorder = null;
            throw;
        }
    }

    public async Task<RecordedAudio?> StopAsync()
    {
        // When nothing is recording, StopAsync returns null instead of throwing.
        if (_recorder is null || !_recorder.IsRecording)
        {
            return null;
        }

        var source = await _recorder.StopAsync();

        await using var stream = source.GetAudioStream();
        using var buffer = new MemoryStream();
        await stream.CopyToAsync(buffer);

        if (source is FileAudioSource { } file)
        {
            // Deletion happens after the stream is copied, so the in-memory bytes are unaffected.
            TryDelete(file.GetFilePath());
        }

        // A zero-byte capture is reported as null rather than as empty audio.
        return buffer.Length == 0 ? null : new RecordedAudio(buffer.ToArray(), "order.wav", "audio/wav");
    }

    private void TryDelete(string? path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }

        try
        {
            File.Delete(path);
        }
        catch (IOException ex)
        {
            _logger.LogDebug(ex, "Could not delete voice recording {Path}", path);
        }
    }
}
