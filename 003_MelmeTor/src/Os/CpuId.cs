using System;
using System.Linq;
using System.Management;
using MelmeTor.Model;

namespace MelmeTor.Os
{
    /// <summary>
    /// The processor id that identifies this machine to the licence and online services.
    /// </summary>
    public static class CpuId
    {
        /// <summary>
        /// The ProcessorId of the first processor, as Windows Management Instrumentation reports it;
        /// empty where it cannot be read.
        /// </summary>
        public static string GetCPUId(Container container)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT ProcessorId FROM Win32_Processor"))
                {
                    return searcher.Get().Cast<ManagementObject>()
                        .Select(x => Convert.ToString(x["ProcessorId"])).FirstOrDefault() ?? string.Empty;
                }
            }
            catch (Exception e)
            {
                Logging.Logger.Debug("CpuId not available: {0}", e.Message);
                return string.Empty;
            }
        }
    }
}
