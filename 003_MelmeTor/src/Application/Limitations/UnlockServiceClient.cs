using System;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Online;
using MelmeTor.Logging;
using MelmeTor.Patterns;

namespace MelmeTor.Application.Limitations
{
    /// <summary>
    /// Trials and online licences are made by the application itself (from the licence server's
    /// answer for the latter) and are taken as they are. A serial entered by the user is a
    /// licence only when the licence server grants every feature it names; anything else,
    /// including an unreachable server, refuses it.
    /// </summary>
    public class UnlockServiceClient : IUnlockServiceClient
    {
        public void Unlock(Serial serial, Client client)
        {
            if (!serial.IsValidSerial())
                throw new UnlockException(new LocalizedTextFormatted(Localizations.TheSerial0IsNotAValidProduct_104, Convert.ToString(serial)));

            if (serial.IsTrial || serial.IsOnlineLicense)
                return;

            var features = serial.Features & ~Serial.FLAGS_MASK;
            LicenseServiceResponse2 response;
            try
            {
                using (var webService = Singleton<WebServiceFactory>.Instance.CreateClient<ILicenseService2>())
                    response = webService.Channel.RequestLicense(new LicenseServiceArgument2 { Client = ToClient2(client), FeatureSet = features });
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, "Unlock");
                throw new UnlockException(new LocalizedTextFormatted("Limitations.Error.Simple", ex.Message));
            }

            if (response == null || !response.IsValid || (response.FeatureSet & features) != features)
                throw new UnlockException(new LocalizedTextFormatted(Localizations.TheSerial0IsNotAValidProduct_104, serial.ToString()));
        }

        private static Client2 ToClient2(Client client)
        {
            return new Client2
            {
                Email = client.Email,
                UserId = client.UserId,
                CpuId = client.CpuId,
                MachineName = client.MachineName,
                IP = string.Empty,
            };
        }
    }
}
