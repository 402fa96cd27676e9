/*
 * A Windows Forms window that hosts a Flash movie through a FlashMovieHandle, passing its options
 * through and attaching it to the form's window handle. The constructor subscribes to the movie's
 * script callback and sets defaults. RunFlash either starts the movie at once when the delay is
 * zero or hands it to RunInit. Script calls from the movie reach an overridable hook first, then
 * "exit" closes the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using FENNEVEL;

namespace FENNEVEL
{
    public class DirectFlashForm : Form
    {
        private System.ComponentModel.IContainer components;

        FlashMovieHandle m_flashMovie = new FlashMovieHandle();
        string m_sSwfFile = "";

        public DirectFlashForm()
        {
            InitializeComponent();

            _InitMovie();
        }

        ~DirectFlashForm()
        {
            // Ends the movie for a form that is finalized without Dispose.
            m_flashMovie.RunEnd();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                // RunEnd is called only on the disposing path, not when Dispose is reached from
                // finalization.
                m_flashMovie.RunEnd();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(544, 351);
            this.Name = "DirectFlashForm";
            this.Text = "DirectFlashForm";
            this.ResumeLayout(false);
        }

        private void _InitMovie()
        {
            m_flashMovie.PROC_SwfCallback += new FlashMovieHandle.__Delegate_PROC_SwfCallback(OnSwfCallback);
            runFlashOnPaint = true;
            autoFitSize = true;
            // With this nonzero default, RunFlash(string) takes the RunInit path unless the delay
            // is later set to 0.
            this.runTimerDelay = 30;	// delay milliseconds before starting flash		
        }

        public FlashMovieHandle flashMovie
        {
            get { return m_flashMovie; }
        }

        public string flashFile
        {
            get { return m_sSwfFile; }
            set { m_sSwfFile = value; }
        }

        public bool autoFitSize
        {
            set { m_flashMovie.autoFitSize = value; }
        }

        public bool runFlashOnPaint
        {
            set { m_flashMovie.runFlashOnPaint = value; }
        }

        public int runTimerDelay
        {
            set { m_flashMovie.runTimerDelay = value; }
        }

        // Set true to support drop swf or other files to Flash handle
        public bool supportDropFile
        {
            set { m_flashMovie.supportDropFile = value; }
        }

        /// <summary>
        /// Override and return true to handle a script call yourself and skip the built-in
        /// handling.
        /// </summary>
        protected virtual bool _OnSwfCallback(SwfCallbackEvent e)
        {
            return false;
        }

        protected bool OnSwfCallback(SwfCallbackEvent e)
        {
            if (_OnSwfCallback(e))
            {
                return true;
            }

            if (e.methodName == "wireframe")
            {
                SwfValue arg = e.args[0] as SwfValue;
                String sWire = arg.stringValue;
            }
            else if (e.methodName == "exit")
            {
                this.Close();
            }

            // Reports true for every method name, including names not handled here.
            return true;
        }

        public bool RunFlash(string sSwfFile)
        {
            // Reading Handle forces the form's window to be created if it does not exist yet.
            m_flashMovie.wndToAttached = this.Handle;

            m_sSwfFile = sSwfFile;

            if (0 == m_flashMovie.runTimerDelay)
            {
                // Run signals success with 0, so 0 becomes true.
                return (0 == m_flashMovie.Run(m_sSwfFile));
            }

            return m_flashMovie.RunInit(m_sSwfFile);
        }

        public bool RunFlash(string sSwfFile, bool bRunOnPaint, bool bAutoFitSize, int nDelay)
        {
            m_flashMovie.runTimerDelay = nDelay;
            m_flashMovie.runFlashOnPaint = bRunOnPaint;
            m_flashMovie.autoFitSize = bAutoFitSize;
            m_flashMovie.wndToAttached = this.Handle;

            m_sSwfFile = sSwfFile;

            // The nDelay argument is tested directly, so for nDelay = 0 the movie runs immediately
            // whatever delay was set before.
            if (0 == nDelay)
            {
                return (0 == m_flashMovie.Run(m_sSwfFile));
            }

            return m_flashMovie.RunInit(m_sSwfFile);
        }


    }
}
