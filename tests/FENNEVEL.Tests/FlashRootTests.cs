using FENNEVEL;
using Xunit;

// FlashRoot keeps one static instance, and the engine is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FENNEVEL.Tests
{
    public class FlashRootTests
    {
        [Fact]
        public void StartsUpAndShutsDownOnce()
        {
            FlashRoot root = new FlashRoot();
            Assert.True(root.Startup());
            root.Shutdown();
            root.Shutdown();
            Assert.False(root.Startup());
        }

        [Fact]
        public void RegistryHandsOutRisingIdsAndForgetsUnregisteredMovies()
        {
            FlashRoot root = new FlashRoot();
            // A new handle comes registered with the running root.
            FlashMovieHandle first = new FlashMovieHandle();
            FlashMovieHandle second = new FlashMovieHandle();

            uint id = first.movieID;
            Assert.NotEqual(0u, id);
            Assert.Equal(id + 1, second.movieID);
            Assert.Equal(id, root.RegisterMovie(first));
            Assert.Same(first, root.Get(id));
            Assert.Equal(0u, root.RegisterMovie(null));

            root.UnregisterMovie(first);
            Assert.Equal(0u, first.movieID);
            Assert.Null(root.Get(id));
            Assert.Equal(id + 2, root.RegisterMovie(first));

            // _NewID draws from the same counter, so its ids never meet a movie's.
            Assert.Equal(id + 3, root._NewID());
            Assert.Equal(id + 4, new FlashMovieHandle().movieID);
            root.Shutdown();
        }
    }
}
