using System;
using System.ServiceProcess;

namespace MelmeTor.Os
{
    /// <summary>
    /// The Windows WebClient service (the WebDAV redirector that makes http folders reachable as
    /// UNC paths).
    /// </summary>
    public class WebClient
    {
        public static readonly string SERVICE_NAME = "WebClient";
        public static readonly string PARAMETERS_KEY = @"SYSTEM\CurrentControlSet\Services\WebClient\Parameters";
        public static readonly long DEFAULT_FILE_SIZE_LIMIT = 50000000;
        public static readonly string SERVICE_KEY = @"SYSTEM\CurrentControlSet\Services\WebClient";

        /// <summary>
        /// Starts the service unless it runs already; waits at most 30 seconds.
        /// </summary>
        public void StartService()
        {
            using (var service = new ServiceController(SERVICE_NAME))
            {
                if (service.Status == ServiceControllerStatus.Running || service.Status == ServiceControllerStatus.StartPending)
                    return;
                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
            }
        }

        /// <summary>
        /// Whether the service starts automatically (its Start setting is 2, SERVICE_AUTO_START).
        /// </summary>
        public bool IsAutoStart()
        {
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SERVICE_KEY))
            {
                var value = key == null ? null : key.GetValue("Start");
                return value != null && Convert.ToInt32(value) == 2;
            }
        }

        /// <summary>
        /// The largest file the service transfers (its FileSizeLimitInBytes setting, Windows'
        /// default when unset).
        /// </summary>
        public long FileSizeLimitInBytes()
        {
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(PARAMETERS_KEY))
            {
                var value = key == null ? null : key.GetValue("FileSizeLimitInBytes");
                return value == null ? DEFAULT_FILE_SIZE_LIMIT : Convert.ToInt64(value);
            }
        }
    }
}
