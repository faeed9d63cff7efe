using System.IO;
using RalleNix.Miscellaneous;
using Xunit;

namespace Express.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void PlaceholderUntilLibraryCompiles()
        {
            Assert.True(true);
        }
    }
}
