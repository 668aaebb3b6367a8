// Stand-in for System.Speech.Synthesis, which Mono does not have: only the members the client
// calls. Speaking hands the text to Debian's espeak-ng, which writes a WAV file to
// $SPEECH_WAV (default: speech.wav in the temp folder). The voices are the two names the client
// selects, both spoken with espeak-ng's Mandarin voice; any other name throws, as an uninstalled
// voice does.
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace System.Speech.Synthesis
{
    public class SpeakCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SpeakCompletedEventArgs(Exception error, bool cancelled) : base(error, cancelled, null)
        {
        }
    }

    public class VoiceChangeEventArgs : EventArgs
    {
    }

    public class SpeechSynthesizer : IDisposable
    {
        private static readonly Dictionary<string, string> Voices = new Dictionary<string, string>
        {
            { "Microsoft Huihui Desktop", "cmn" },
            { "Microsoft Lili", "cmn" },
        };

        private string voice = "cmn";
        private Process speaking;

        public int Rate { get; set; }
        public int Volume { get; set; } = 100;

        public event EventHandler<SpeakCompletedEventArgs> SpeakCompleted;
        public event EventHandler<VoiceChangeEventArgs> VoiceChange;

        public void SelectVoice(string name)
        {
            if (!Voices.TryGetValue(name, out voice))
            {
                throw new ArgumentException("Cannot set voice. No matching voice is installed or the voice was disabled.");
            }
            if (VoiceChange != null)
            {
                VoiceChange(this, new VoiceChangeEventArgs());
            }
        }

        public void Speak(string text)
        {
            Process p = Start(text);
            p.WaitForExit();
            if (p.ExitCode != 0)
            {
                throw new InvalidOperationException("espeak-ng: " + p.StandardError.ReadToEnd());
            }
        }

        public void SpeakAsync(string text)
        {
            Process p = Start(text);
            new Thread(() =>
            {
                p.WaitForExit();
                if (SpeakCompleted != null)
                {
                    SpeakCompleted(this, new SpeakCompletedEventArgs(null, p.ExitCode != 0));
                }
            }).Start();
        }

        public void SpeakAsyncCancelAll()
        {
            if (speaking != null && !speaking.HasExited)
            {
                speaking.Kill();
            }
        }

        public void Dispose()
        {
            SpeakAsyncCancelAll();
        }

        private Process Start(string text)
        {
            string wav = Environment.GetEnvironmentVariable("SPEECH_WAV");
            if (string.IsNullOrEmpty(wav))
            {
                wav = Path.Combine(Path.GetTempPath(), "speech.wav");
            }
            ProcessStartInfo info = new ProcessStartInfo("espeak-ng");
            // espeak-ng speed is words per minute (175 normal); Rate runs -10..10. Volume 0..100 maps to amplitude 0..200.
            info.Arguments = string.Format("-v {0} -s {1} -a {2} -w \"{3}\" --stdin", voice, 175 + Rate * 15, Volume * 2, wav);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardError = true;
            speaking = Process.Start(info);
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
            speaking.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
            speaking.StandardInput.Close();
            return speaking;
        }
    }
}
