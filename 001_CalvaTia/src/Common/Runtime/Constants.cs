/*
 * TIMESLICE is the number of milliseconds each sliced Job.Process call may run.
 */
namespace CalvaTia.Common.Runtime
{
    public class Constants
    {
        public static readonly int INTERVAL = 125;    
        public static readonly int TIMESLICE = 50;    
    }
}
