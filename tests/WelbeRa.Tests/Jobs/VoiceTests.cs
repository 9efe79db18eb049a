/*
 * Exercises the voice recorder and speaker as the app's service container resolves them, each test
 * in its own scope. The recorder takes its microphone from a WAV file named by an environment
 * variable. So each test writes a tone file, points the variable at it, and clears the variable in
 * a finally block, so no other test in the shared collection inherits a microphone. The speaker's
 * output is checked through the fixture's Speech lines, each prefixed with "Speaking: ".
 */
using Microsoft.Extensions.DependencyInjection;
using Plugin.Maui.Audio;
using WelbeRa.App.Shared.Services.Voice;

namespace WelbeRa.Tests;

/// <summary>
/// No page of this program records or reads back a voice order yet, so the voice services are
/// taken as the program registers them.
/// </summary>
[Collection(AppCollection.Name)]
public class VoiceTests(AppFixture app)
{
    /// <summary>A short 16 kHz, 16-bit mono PCM WAV: a 440 Hz tone.</summary>
    private static string Microphone()
    {
        // Each call makes its own temp subdirectory, so two tests never write to the same file.
        var path = Path.Combine(Directory.CreateTempSubdirectory("welbera-mic-").FullName, "mic.wav");
        // At 16000 samples per second, 1600 samples last a tenth of a second, and the amplitude of
        // 8000 stays well inside the short range of ±32767.
        var samples = Enumerable.Range(0, 1600).Select(i => (short)(8000 * Math.Sin(i * 2 * Math.PI * 440 / 16000))).ToArray();
        using var wav = new BinaryWriter(File.Create(path));
        // The RIFF size counts everything after that field: 36 header bytes plus 2 bytes per
        // sample, here 36 + 3200 = 3236.
        wav.Write("RIFF"u8); wav.Write(36 + samples.Length * 2); wav.Write("WAVEfmt "u8);
        // The fmt chunk has a 16-byte body with format 1 (PCM), 1 channel, 16000 Hz, a byte rate
        // of 32000 (16000 × 2), 2-byte blocks and 16 bits per sample.
        wav.Write(16); wav.Write((short)1); wav.Write((short)1); wav.Write(16000); wav.Write(32000); wav.Write((short)2); wav.Write((short)16);
        wav.Write("data"u8); wav.Write(samples.Length * 2);
        foreach (var s in samples) wav.Write(s);
        return path;
    }

    [Fact]
    public async Task The_recording_comes_back_as_the_microphone_wav_and_the_read_back_is_spoken()
    {
        using var scope = app.App.Services.CreateScope();
        var recorder = scope.ServiceProvider.GetRequiredService<IVoiceRecorder>();
        var speaker = scope.ServiceProvider.GetRequiredService<IVoiceSpeaker>();
        var mic = Microphone();
        Environment.SetEnvironmentVariable(AudioRecorder.MicrophoneFileVariable, mic);
        try
        {
            // The recorded audio must equal the microphone file byte for byte, and it comes back
            // under a fixed file name and content type.
            Assert.True(await recorder.EnsurePermissionAsync());
            await recorder.StartAsync();
            Assert.True(recorder.IsRecording);
            var audio = await recorder.StopAsync();

            Assert.False(recorder.IsRecording);
            Assert.Equal(File.ReadAllBytes(mic), audio!.Content);
            Assert.Equal(("order.wav", "audio/wav"), (audio.FileName, audio.ContentType));
        }
        finally
        {
            Environment.SetEnvironmentVariable(AudioRecorder.MicrophoneFileVariable, null);
        }

        Assert.True(speaker.IsEnabled);
        // An English and an Arabic line are both spoken, so the speaker must pass non-Latin text
        // through unchanged.
        await speaker.SpeakAsync("Two hummus and one fresh lemon mint, table 4");
        await speaker.SpeakAsync("اثنين حمص");
        Assert.Contains("Speaking: Two hummus and one fresh lemon mint, table 4", app.Speech.Lines);
        Assert.Contains("Speaking: اثنين حمص", app.Speech.Lines);
    }

    [Fact]
    public async Task With_no_microphone_recording_fails_and_works_once_there_is_one_and_read_back_off_stays_silent()
    {
        using var scope = app.App.Services.CreateScope();
        var recorder = scope.ServiceProvider.GetRequiredService<IVoiceRecorder>();
        var speaker = scope.ServiceProvider.GetRequiredService<IVoiceSpeaker>();

        // A path with no file behind it counts as no microphone, so StartAsync throws, and
        // StopAsync after a failed start returns null instead of throwing.
        Environment.SetEnvironmentVariable(AudioRecorder.MicrophoneFileVariable, "/nonexistent/mic.wav");
        var none = await Assert.ThrowsAsync<InvalidOperationException>(recorder.StartAsync);
        Assert.Equal("This device cannot record audio.", none.Message);
        Assert.Null(await recorder.StopAsync());

        Environment.SetEnvironmentVariable(AudioRecorder.MicrophoneFileVariable, Microphone());
        try
        {
            await recorder.StartAsync();
            Assert.NotNull(await recorder.StopAsync());
        }
        finally
        {
            Environment.SetEnvironmentVariable(AudioRecorder.MicrophoneFileVariable, null);
        }

        // Read-back is switched on again in finally, so a throwing SpeakAsync cannot leave it off.
        speaker.IsEnabled = false;
        try
        {
            await speaker.SpeakAsync("Nobody hears this");
        }
        finally
        {
            speaker.IsEnabled = true;
        }
        Assert.DoesNotContain("Speaking: Nobody hears this", app.Speech.Lines);
    }
}
