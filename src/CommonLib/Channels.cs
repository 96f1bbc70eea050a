// CommonLib: written from what SBCommonLib calls of it.
namespace CommonLib.Channels
{
    public class Camera : BaseObj
    {
        public string Name { get; set; }
    }

    public class ScheduleInfo : BaseObj
    {
        public enum TIME_CYCLE
        {
            SATURDAY,
        }

        public TIME_CYCLE m_nTimeCycle;
    }
}
