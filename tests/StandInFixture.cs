using System;
using BMS.StandIns;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BMS.ServicesWrapper.Tests
{
    /// <summary>
    /// Starts the stand-ins once for every test of the collection.
    /// </summary>
    public sealed class StandInFixture : IDisposable
    {
        public StandInFixture()
        {
            StandInHost.StartAll();
        }

        public void Dispose()
        {
            StandInHost.StopAll();
        }
    }

    [CollectionDefinition("stand-ins")]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
    }
}
