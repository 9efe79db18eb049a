// Stand-in for Plugin.Maui.Audio's platform recorder (package Plugin.Maui.Audio, not served by
// NuGet here). The microphone is a WAV file named by the environment variable WELBERA_MIC_WAV:
// stopping a recording copies it to a temporary file, as a real recording would be written.
namespace Plugin.Maui.Audio;

/// <summary>
/// A recorder whose "microphone" is the WAV file named by WELBERA_MIC_WAV.
/// </summary>
public class AudioRecorder : IAudioRecorder
{
    public const string MicrophoneFileVariable = "WELBERA_MIC_WAV";

    private static string? MicrophoneFile => Environment.GetEnvironmentVariable(MicrophoneFileVariable);

    public bool CanRecordAudio => File.Exists(MicrophoneFile);

    public bool IsRecording { get; private set; }

    public Task StartAsync(AudioRecorderOptions options)
    {
        if (!CanRecordAudio)
            throw new InvalidOperationException($"No microphone: set {MicrophoneFileVariable} to a WAV file.");
        IsRecording = true;
        return Task.CompletedTask;
    }

    public Task<IAudioSource> StopAsync()
    {
        IsRecording = false;
        var path = Path.Combine(Path.GetTempPath(), $"recording-{Guid.NewGuid():N}.wav");
        File.Copy(MicrophoneFile!, path);
        return Task.FromResult<IAudioSource>(new FileAudioSource(path));
    }
}
