/*
 * Speaks text aloud without blocking the caller. SpeakString wraps the text in an instance and
 * hands it to SpeakThread through a delegate's BeginInvoke. SpeakThread builds its own synthesizer
 * for each call, then disposes it.
 */
using System.Speech.Synthesis;
using System;

namespace DeviceDecode.Utils
{
    class JQTTSSpeak
    {
        private static object locker = new object();
        private string info;

        private JQTTSSpeak(string info)
        {
            this.info = info;
        }

        public static void SpeakThread(object obj)
        {
            // Any other argument type gives null here; the resulting exception at Speak is caught
            // and logged.
            JQTTSSpeak jqtts = obj as JQTTSSpeak;
            SpeechSynthesizer synthesizer = new SpeechSynthesizer();
            try
            {
                string os = JQSysInfo.GetSystem();
                try
                {
                    // The voice is picked from the OS name that JQSysInfo.GetSystem returns.
                    if (os.Equals("Windows8.OrWindows8.1") || os.Equals("Windows10") || os.Equals("Windows2012"))
                    {
                        synthesizer.SelectVoice("Microsoft Huihui Desktop");
                    }
                    else
                    {
                        synthesizer.SelectVoice("Microsoft Lili");
                    }
                }
                catch (ArgumentException)
                {
                    // 未安装该语音时用默认语音
                }
                synthesizer.Volume = 99;
                // Speak blocks until playback ends, which is why this runs off the caller's
                // thread.
                synthesizer.Speak(jqtts.info);
                jqtts = null;
            }
            catch(Exception e)
            {
                JQSysInfo.WriteLog("eeee" + e.Message);
            }
            // Cleanup runs after both success and a logged failure, since the catch does not
            // rethrow.
            if (synthesizer != null)
            {
                synthesizer.SpeakAsyncCancelAll();
                synthesizer.Dispose();
                synthesizer = null;
            }

            jqtts = null;

            GC.Collect();
        }

        /// <summary>
        /// 异步方式播放
        /// </summary>
        /// <param name="info"></param>
        public static void SpeakString(string info)
        {
            JQTTSSpeak jqtts = new JQTTSSpeak(info);
            new Action<JQTTSSpeak>(SpeakThread).BeginInvoke(jqtts, null, null);
            jqtts = null;
        }
    }
}
