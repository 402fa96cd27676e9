/*
 * Keeps one native flash application for the process and a table of movie handles keyed by numeric
 * ids. The constructor builds the native app and records itself as the static instance that
 * FlashMovieHandle registers through, so a FlashRoot must exist before any handle is made.
 * RegisterMovie and _NewID draw ids from the shared Module1.NextMovieId counter and never hand out
 * 0, which marks a handle as unregistered. Shutdown closes every registered movie before running
 * and destroying the native app.
 */
using System;
using System.Collections.Generic;

namespace FENNEVEL
{
    public class FlashRoot
    {
        public unsafe FlashRoot()
        {
            // If the native constructor throws, the catch frees the 12-byte block and rethrows; if
            // the allocation yields null, m_pFlashApp stays null, so Startup returns false and
            // Shutdown does nothing.
            DirectFlashApp* pApp = (DirectFlashApp*)Module1.@new(12u);
            DirectFlashApp* pCreated;
            try
            {
                pCreated = (pApp != null) ? Module1.ConstructFlashApp(pApp) : null;
            }
            catch
            {
                Module1.delete((void*)pApp);
                throw;
            }
            m_pFlashApp = pCreated;
            m_mpMovies = new Dictionary<uint, FlashMovieHandle>();
            // Each construction overwrites the static instance, so GetInstance returns the latest
            // FlashRoot, or null before the first one.
            m_pInstance = this;
        }

        public unsafe bool Startup()
        {
            if (null != m_pFlashApp)
                return Module1.IsFlashAppActive(m_pFlashApp);
            return false;
        }
        public unsafe void Shutdown()
        {
            if (null != m_pFlashApp)
            {
                // Movies are closed while the native app still exists; nulling m_pFlashApp
                // afterwards turns a second Shutdown into a no-op.
                _ShutdownMovies();
                Module1.RunFlashApp(m_pFlashApp);
                DirectFlashApp* pApp = m_pFlashApp;
                if (null != pApp)
                {
                    Module1.DestructFlashApp(pApp);
                    Module1.delete((void*)pApp);
                    m_pFlashApp = null;
                }
            }
        }

        public uint RegisterMovie(FlashMovieHandle pMovie)
        {
            if (null == m_mpMovies)
                return 0;
            if (null == pMovie)
                return 0;

            // A nonzero id is treated as already registered and returned without touching the
            // dictionary.
            if (pMovie.movieID != 0)
                return pMovie.movieID;

            // Example: with the counter at 0 it becomes 1, this handle gets 1 and the counter
            // moves to 2; after the uint wraps to 0 the same step skips 0 again.
            if (Module1.NextMovieId == 0)
                Module1.NextMovieId = 1;
            uint newID = Module1.NextMovieId;
            ++Module1.NextMovieId;
            pMovie.movieID = newID;
            m_mpMovies.Add(pMovie.movieID, pMovie);
            
            return pMovie.movieID;
        }
        public void UnregisterMovie(FlashMovieHandle pMovie)
        {
            if (null != m_mpMovies && null != pMovie)
            {
                // The id is cleared only when this root held it, so a later RegisterMovie issues a
                // fresh id.
                if (m_mpMovies.Remove(pMovie.movieID))
                {
                    pMovie.movieID = 0;
                }
            }
        }
        public FlashMovieHandle Get(uint dwMovieID)
        {
            if (null == m_mpMovies)
                return null;

            FlashMovieHandle pMovie = null;
            if (!m_mpMovies.TryGetValue(dwMovieID, out pMovie))
            {
                return null;
            }
            return pMovie;
        }

        static public FlashRoot GetInstance() { return m_pInstance; }

        public FlashRoot instance { get { return m_pInstance; } }
        public Dictionary<uint, FlashMovieHandle> movies { get { return m_mpMovies; } }

        public uint _NewID()
        {
            if (Module1.NextMovieId == 0)
                Module1.NextMovieId = 1;
            uint newID = Module1.NextMovieId;
            ++Module1.NextMovieId;
            return newID;
        }

        public void _ShutdownMovies()
        {
            if (null != m_mpMovies)
            {
                FlashMovieHandle item;
                foreach (KeyValuePair<uint, FlashMovieHandle> entry in m_mpMovies)
                {
                    item = entry.Value;
                    if (null != item)
                    {
                        // Entries are left in the dictionary and keep their ids; only the native
                        // movies are closed.
                        item.RunEnd();
                    }
                }
            }
        }

        public void ReleaseRoot()
        {
            GC.SuppressFinalize(this);
        }


        protected unsafe DirectFlashApp* m_pFlashApp;
        protected static FlashRoot m_pInstance;
        protected Dictionary<uint, FlashMovieHandle> m_mpMovies;
    }

}
