/*
 * These tests drive FlashMovieHandle directly, without a form. Each test starts the engine, makes
 * one handle with no run delay and records every host call's name, its arguments read into plain
 * values, and its handle. Recording happens under a lock because WaitForCalls polls the lists
 * while calls may still be coming in. The tests cover playing to the end, keeping argument types,
 * stepping frame by frame versus a delayed self-start, stopping through RunEnd, Shutdown or
 * "quit", and files that cannot open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;

namespace FENNEVEL.Tests
{
    public class MovieTests : IDisposable
    {
        private readonly FlashRoot m_root = new FlashRoot();
        private readonly FlashMovieHandle m_movie;
        private readonly List<string> m_names = new List<string>();
        private readonly List<object[]> m_args = new List<object[]>();
        private readonly List<FlashMovieHandle> m_handles = new List<FlashMovieHandle>();

        public MovieTests()
        {
            m_root.Startup();
            m_movie = new FlashMovieHandle();
            // With delay 0, RunInit only opens the movie; frames then play through Run or RunOnce,
            // as the stepping test shows.
            m_movie.runTimerDelay = 0;
            m_movie.PROC_SwfCallback += OnSwfCallback;
        }

        public void Dispose()
        {
            m_root.Shutdown();
        }

        /// <summary>
        /// Keeps each call's name, movie and arguments, read while the call lasts, as the
        /// argument list is valid only during it.
        /// </summary>
        private bool OnSwfCallback(SwfCallbackEvent e)
        {
            // Arguments are converted here, inside the call, rather than keeping e.args.
            object[] args = new object[e.args.Count];
            for (int i = 0; i < args.Length; ++i)
                args[i] = Read((SwfValue)e.args[i]);
            lock (m_names)
            {
                m_names.Add(e.methodName);
                m_args.Add(args);
                m_handles.Add(e.movieHandle);
            }
            return true;
        }

        private static object Read(SwfValue value)
        {
            if (value.isUndefined)
                return SwfWriter.Undefined;
            if (value.isNull)
                return null;
            if (value.isBool)
                return value.boolValue;
            if (value.isNumber)
                return value.numberValue;
            if (value.isString)
                return value.stringValue;
            // An unrecognised kind yields its Type, so a failing assertion shows which kind
            // arrived.
            return value.GetType();
        }

        private string[] Names()
        {
            lock (m_names)
                return m_names.ToArray();
        }

        private void WaitForCalls(int count)
        {
            // Polls every 5 ms for up to about 5 seconds, then asserts the count was reached.
            for (int waited = 0; Names().Length < count && waited < 5000; waited += 5)
                Thread.Sleep(5);
            Assert.True(Names().Length >= count);
        }

        private static string Ticks(int frames)
        {
            SwfWriter swf = new SwfWriter();
            for (int i = 0; i < frames; ++i)
                swf.FsCommand("tick", "").ShowFrame();
            return swf.Save();
        }

        [Fact]
        public void RunPlaysEveryFrameAndHandsOnItsHostCallsInOrder()
        {
            string file = new SwfWriter()
                .FsCommand("first", "one").ShowFrame()
                .ShowFrame()
                .Call("second", "two", 2).FsCommand("third", "").ShowFrame()
                .Save();

            Assert.Equal(0, m_movie.Run(file));

            Assert.Equal(new[] { "first", "second", "third" }, Names());
            Assert.All(m_handles, handle => Assert.Same(m_movie, handle));
            Assert.Equal(new object[] { "one" }, m_args[0]);
            // The int 2 is pushed as an integer but comes back as the number 2.0.
            Assert.Equal(new object[] { "two", 2.0 }, m_args[1]);
            // An fscommand with empty args still passes one argument, the empty string.
            Assert.Equal(new object[] { "" }, m_args[2]);
        }

        [Fact]
        public void ExternalInterfaceArgumentsKeepTheirTypes()
        {
            string file = new SwfWriter()
                .Call("typed", SwfWriter.Undefined, null, true, 2.5, "text", 7, 0.5f)
                .ShowFrame()
                .Save(compressed: true);

            m_movie.Run(file);

            // Every number comes back as a double, so 7 becomes 7.0 and 0.5f becomes 0.5.
            Assert.Equal(new object[] { SwfWriter.Undefined, null, true, 2.5, "text", 7.0, 0.5 }, Assert.Single(m_args));
        }

        [Fact]
        public void WithADelayTheEngineStartsTheMovieByItself()
        {
            m_movie.runTimerDelay = 50;
            Assert.Equal(50, m_movie.runTimerDelay);
            Assert.True(m_movie.RunInit(Ticks(2)));
            // Right after RunInit with a 50 ms delay nothing has played yet.
            Assert.Empty(Names());

            WaitForCalls(2);
            Assert.Equal(new[] { "tick", "tick" }, Names());
        }

        [Fact]
        public void WithoutADelayTheMoviePlaysOnlyAsRunOnceStepsIt()
        {
            Assert.True(m_movie.RunInit(Ticks(2)));
            Thread.Sleep(100);
            Assert.Empty(Names());

            Assert.True(m_movie.RunOnce());
            Assert.Single(Names());
            Assert.True(m_movie.RunOnce());
            Assert.Equal(2, Names().Length);
            // After the two frames, RunOnce returns false and keeps returning false.
            Assert.False(m_movie.RunOnce());
            Assert.False(m_movie.RunOnce());
        }

        [Fact]
        public void RunEndAndShutdownEndAPlayingMovie()
        {
            m_movie.runTimerDelay = 1;
            Assert.True(m_movie.RunInit(Ticks(500)));
            // This waits for at least one more call than already seen, so the movie is known to be
            // playing before RunEnd.
            WaitForCalls(Names().Length + 1);
            m_movie.RunEnd();
            int played = Names().Length;
            Thread.Sleep(100);
            // The count staying fixed over 100 ms shows that no frame played after RunEnd.
            Assert.Equal(played, Names().Length);
            Assert.False(m_movie.RunOnce());

            Assert.True(m_movie.RunInit(Ticks(500)));
            WaitForCalls(Names().Length + 1);
            m_root.Shutdown();
            played = Names().Length;
            Thread.Sleep(100);
            Assert.Equal(played, Names().Length);
        }

        [Fact]
        public void QuitEndsTheMovie()
        {
            string file = new SwfWriter()
                .FsCommand("quit", "").FsCommand("same frame", "").ShowFrame()
                .FsCommand("next frame", "").ShowFrame()
                .Save();

            Assert.Equal(0, m_movie.Run(file));
            // "quit" stops even the rest of its own frame, so "same frame" never arrives.
            Assert.Equal(new[] { "quit" }, Names());
        }

        [Fact]
        public void AMovieThatCannotOpenPlaysNothing()
        {
            string notSwf = Path.GetTempFileName();
            File.WriteAllText(notSwf, "not a movie at all");
            string missing = notSwf + ".missing";

            Assert.False(m_movie.RunInit(missing));
            Assert.False(m_movie.RunInit(notSwf));
            // Run returns 0 even when the file cannot open, so only RunInit reports the failure.
            Assert.Equal(0, m_movie.Run(missing));
            Assert.Equal(0, m_movie.Run(notSwf));
            Assert.Empty(Names());

            // Movies open only while the engine is up.
            m_root.Shutdown();
            Assert.False(m_movie.RunInit(Ticks(1)));
        }
    }
}
