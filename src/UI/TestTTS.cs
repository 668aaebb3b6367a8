/*
 * Test form that speaks a fixed string through System.Speech. Each click creates a new synthesizer
 * and runs Speak on a new thread, which sets rate, voice and volume and starts asynchronous
 * speech.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Speech.Synthesis;
using System.Threading;

namespace DeviceDecode.UI
{
    public class TestTTS : Form
    {
        /// <summary>
        /// Replaced on every click; Speak reads it from its own thread.
        /// </summary>
        SpeechSynthesizer speech;
        IContainer components = null;
        Button button1;

        public TestTTS()
        {
            InitializeComponent();
        }

        /// <summary>
        /// button1 语音读出文本内容
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            speech = new SpeechSynthesizer();
            // Speak runs off the UI thread, so the button returns at once.
            Thread thread = new Thread(new ThreadStart(Speak));
            thread.Start();
        }

        private void Speak()
        {
            //speek调整
            //朗读速度在-10到10之间
            speech.Rate = 1;
            // SelectVoice throws when no installed voice has that name; the error is shown in a
            // message box and nothing is spoken.
            try
            {
                //语音合成器
                speech.SelectVoice("Microsoft Huihui Desktop");
                //朗读音量
                speech.Volume = 88;
                //异步朗读
                speech.SpeakAsync("textBox1.Text");
                //朗读完成
                speech.SpeakCompleted += new EventHandler<SpeakCompletedEventArgs>(speech_SpeakCompleted);
                //声音改变
                speech.VoiceChange += new EventHandler<VoiceChangeEventArgs>(speech_VoiceChanged);
            }
            catch (Exception ex)
            {
                MessageBox.Show("aa" + ex.Message);
            }
        }

        private void speech_SpeakCompleted(object sender, SpeakCompletedEventArgs e)
        {
        }

        private void speech_VoiceChanged(object sender, VoiceChangeEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(74, 93);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // TestTTS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Controls.Add(this.button1);
            this.Name = "TestTTS";
            this.Text = "TestTTS";
            this.ResumeLayout(false);
        }
    }
}
