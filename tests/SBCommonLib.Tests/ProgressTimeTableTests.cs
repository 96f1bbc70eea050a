using CommonLib;
using SBCommonLib;
using Xunit;

namespace SBCommonLib.Tests
{
    public class ProgressTimeTableTests
    {
        private static SYSTEM_TIME At(int hour, int minute, int second)
        {
            return new SYSTEM_TIME(2026, 3, 2, hour, minute, second, 0);
        }

        [Fact]
        public void RecordedFramesAreFoundAsBackedUp()
        {
            CameraProgressTimeTableUnit unit = new CameraProgressTimeTableUnit(2);
            unit.SetTrackID(3, 1);
            unit.SetDateTime(1, 3, At(10, 15, 7), false, 0);
            unit.SetDateTime(1, 3, At(10, 15, 8), false, 0);
            unit.SetDateTime(1, 3, At(10, 15, 9), false, 0);

            Assert.True(unit.IsBackupedTime(1, 3, At(10, 15, 8)));
            Assert.False(unit.IsBackupedTime(1, 3, At(10, 15, 10)));
            Assert.False(unit.IsBackupedTime(0, 3, At(10, 15, 8)));
            Assert.False(unit.IsBackupedTime(1, 4, At(10, 15, 8)));
        }
    }
}
