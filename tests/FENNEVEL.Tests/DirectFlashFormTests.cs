/*
 * These tests play a two-frame movie through DirectFlashForm, one sending "wireframe" and the next
 * "exit", with the engine started before and shut down after each test. They check that "exit"
 * closes the form both under the message loop and when played at once. They also check that a
 * subclass handling the calls stays open, that closing the form stops later calls, and that
 * Program.Main returns 0 on success and non-zero with an error message for a missing file. A guard
 * timer ends any run the movie fails to close, and its Enabled flag then shows whether it had to
 * step in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace FENNEVEL.Tests
{
    public class DirectFlashFormTests : IDisposable
    {
        private readonly FlashRoot m_root = new FlashRoot();
        /// <summary>
        /// xUnit builds a new instance for each test, so each test writes its own temp movie file.
        /// </summary>
        private readonly string m_exitMovie = new SwfWriter()
            .FsCommand("wireframe", "on").ShowFrame()
            .FsCommand("exit", "").ShowFrame()
            .Save();

        public DirectFlashFormTests()
        {
            m_root.Startup();
        }

        public void Dispose()
        {
            m_root.Shutdown();
        }

        private class HandlingForm : DirectFlashForm
        {
            public readonly List<string> handled = new List<string>();

            /// <summary>
            /// Returning true marks the call as handled, so the base form's own reaction to "exit"
            /// does not run and the form stays open.
            /// </summary>
            protected override bool _OnSwfCallback(SwfCallbackEvent e)
            {
                handled.Add(e.methodName);
                return true;
            }
        }

        [Fact]
        public void WithTheDefaultDelayTheMoviePlaysUnderTheMessageLoopAndExitCloses()
        {
            DirectFlashForm form = new DirectFlashForm();
            bool opened = false;
            form.Shown += delegate { opened = form.RunFlash(m_exitMovie); };
            Timer guard = Guard();

            Application.Run(form);

            Assert.True(opened);
            // The guard's Tick calls Stop, so Enabled still being true means the window closed
            // before the 10 seconds ran out.
            Assert.True(guard.Enabled, "the movie did not close the window");
            guard.Dispose();
        }

        [Fact]
        public void WithoutADelayTheMoviePlaysAtOnceAndExitCloses()
        {
            DirectFlashForm form = new DirectFlashForm();
            form.Show();

            // With the final delay argument 0, RunFlash plays the whole movie before returning, so
            // the "exit" frame has already disposed the form.
            Assert.True(form.RunFlash(m_exitMovie, true, true, 0));
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void ASubclassThatHandlesTheCallStaysOpen()
        {
            HandlingForm form = new HandlingForm();
            form.Show();

            Assert.True(form.RunFlash(m_exitMovie, true, true, 0));
            Assert.Equal(new[] { "wireframe", "exit" }, form.handled);
            Assert.False(form.IsDisposed);
            form.Dispose();
        }

        [Fact]
        public void ClosingTheFormEndsTheMovie()
        {
            string movie = new SwfWriter()
                .FsCommand("wireframe", "on").ShowFrame().ShowFrame().ShowFrame()
                .FsCommand("late", "").ShowFrame()
                .Save(frameRate: 10);
            HandlingForm form = new HandlingForm();
            form.Show();

            Assert.True(form.RunFlash(movie));
            Assert.True(System.Threading.SpinWait.SpinUntil(() => form.handled.Count > 0, 5000));
            form.Close();
            // This waits past the time "late" would have played, so its absence shows that closing
            // the form ended the movie.
            System.Threading.Thread.Sleep(500);
            Assert.Equal(new[] { "wireframe" }, form.handled);
        }

        [Fact]
        public void AMissingMovieFileDoesNotOpen()
        {
            // The form is never shown; the failure comes from the file alone.
            Assert.False(new DirectFlashForm().RunFlash(m_exitMovie + ".missing"));
        }

        [Fact]
        public void TheProgramEndsWhenTheMovieExitsAndFailsOnAMissingFile()
        {
            Timer guard = Guard();
            Assert.Equal(0, Start(m_exitMovie));
            Assert.True(guard.Enabled, "the movie did not close the window");
            guard.Dispose();

            StringWriter error = new StringWriter();
            TextWriter standardError = Console.Error;
            // Main's failure message goes to Console.Error, so the test captures it. The finally
            // block restores the real stream so later tests are unaffected.
            Console.SetError(error);
            try
            {
                Assert.NotEqual(0, Start(m_exitMovie + ".missing"));
            }
            finally
            {
                Console.SetError(standardError);
            }
            Assert.Contains("cannot play", error.ToString());
        }

        /// <summary>
        /// Ends a message loop that the movie never ends, by closing its windows after 10 seconds.
        /// </summary>
        private static Timer Guard()
        {
            Timer guard = new Timer { Interval = 10000 };
            guard.Tick += delegate
            {
                guard.Stop();
                // The list is copied first, because closing a form removes it from OpenForms
                // during the loop.
                foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
                    form.Close();
            };
            guard.Start();
            return guard;
        }

        private static int Start(string file)
        {
            // The entry point of the assembly holding DirectFlashForm is Program.Main. Its
            // string[] is wrapped in an object[] for Invoke.
            MethodInfo main = typeof(DirectFlashForm).Assembly.EntryPoint;
            return (int)main.Invoke(null, new object[] { new[] { file } });
        }
    }
}
