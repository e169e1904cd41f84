using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using MelmeTor.Model;

namespace MelmeTor.Application.Limitations
{
    /// <summary>
    /// A licence or trial as the application stores it. Features holds the feature bits (upper 16
    /// bits, see Features) together with the FLAG_FEATURES_* bits (lower 16). Date is the limit of
    /// the trial: days from Created for a time trial, the number of actions for an action trial.
    /// The text form (ToString, Parse) is "V-TTTTTTTT-FFFFFFFF-DDDDDDDD-yyyyMMdd-CCCC" with an
    /// optional "|email"; CCCC is a checksum that catches mistyped or damaged text, nothing more.
    /// Whether a serial unlocks anything is decided by the licence service (UnlockServiceClient).
    /// </summary>
    public class Serial
    {
        public static readonly uint FLAG_FEATURES_TRIAL_LIMITED_TIME = 0x0001;
        public static readonly uint FLAG_FEATURES_TRIAL_LIMITED_ACTIONS = 0x0002;
        public static readonly uint FLAG_FEATURES_TRIAL_EXPIRED = 0x0004;
        public static readonly uint FLAG_FEATURES_ONLINE_LICENSE = 0x0008;
        public static readonly uint FLAGS_MASK = 0xFFFF;

        private static readonly uint FLAGS_TRIAL = FLAG_FEATURES_TRIAL_LIMITED_TIME | FLAG_FEATURES_TRIAL_LIMITED_ACTIONS | FLAG_FEATURES_TRIAL_EXPIRED;
        private const string DATE_FORMAT = "yyyyMMdd";

        private Serial(uint version, uint token, uint features, uint date, DateTime created, string email)
        {
            Version = version;
            Token = token;
            Features = features;
            Date = date;
            Created = DateTime.SpecifyKind(created.Date, DateTimeKind.Utc);
            Email = email;
        }

        /// <summary>
        /// Version of the token scheme; 0 for serials made from an online licence.
        /// </summary>
        public uint Version { get; private set; }
        /// <summary>
        /// Random number telling serials apart.
        /// </summary>
        public uint Token { get; private set; }
        public uint Features { get; private set; }
        public uint Date { get; private set; }
        /// <summary>
        /// UTC day the serial was made.
        /// </summary>
        public DateTime Created { get; private set; }
        public string Email { get; set; }

        public bool IsTrial { get { return (Features & FLAGS_TRIAL) != 0; } }
        public bool IsTrialLimitedTime { get { return (Features & FLAG_FEATURES_TRIAL_LIMITED_TIME) != 0; } }
        public bool IsTrialLimitedActions { get { return (Features & FLAG_FEATURES_TRIAL_LIMITED_ACTIONS) != 0; } }
        public bool IsTrialExpired { get { return (Features & FLAG_FEATURES_TRIAL_EXPIRED) != 0; } }
        public bool IsOnlineLicense { get { return (Features & FLAG_FEATURES_ONLINE_LICENSE) != 0; } }
        /// <summary>
        /// A licence entered as a serial: neither a trial nor an online licence.
        /// </summary>
        public bool IsOfflineLicense { get { return !IsOnlineLicense && !IsTrial; } }

        public static Serial Create(uint version, uint features)
        {
            return Create(version, features, 0u);
        }

        public static Serial Create(uint version, uint features, uint date)
        {
            return new Serial(version, NewToken(), features, date, DateTime.UtcNow, null);
        }

        /// <summary>
        /// A time trial ending on the day of expiryDate (today when that has passed).
        /// </summary>
        public static Serial Create(uint version, uint features, DateTime expiryDate)
        {
            var today = DateTime.UtcNow.Date;
            var days = System.Math.Max(0, (expiryDate.Date - today).Days);
            return new Serial(version, NewToken(), features, (uint)days, today, null);
        }

        /// <summary>
        /// End of a time trial; DateTime.MaxValue for any other serial.
        /// </summary>
        public DateTime ToExpiryDate()
        {
            return IsTrialLimitedTime ? Created.AddDays(Date) : DateTime.MaxValue;
        }

        /// <summary>
        /// The same trial, marked expired: it keeps its trial flags, the base product it was made
        /// for and gains the free features; every other feature is dropped.
        /// </summary>
        public Serial ToExpiredSerial(uint freeFeatureSet)
        {
            var baseProduct = MelmeTor.Application.Limitations.Features.BaseProduct;
            var baseBits = baseProduct != null ? Features & baseProduct.FeatureSet : 0u;
            var features = (Features & FLAGS_MASK) | FLAG_FEATURES_TRIAL_EXPIRED | freeFeatureSet | baseBits;
            return new Serial(Version, Token, features, Date, Created, Email);
        }

        public string SerialFormatted
        {
            get { return Code; }
        }

        private string Code
        {
            get
            {
                var body = string.Format(CultureInfo.InvariantCulture, "{0:X}-{1:X8}-{2:X8}-{3:X8}-{4}", Version, Token, Features, Date, Created.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));
                return body + "-" + Checksum(body).ToString("X4");
            }
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Email) ? Code : Code + "|" + Email;
        }

        /// <summary>
        /// Null for null, empty or malformed text and for a wrong checksum.
        /// </summary>
        public static Serial Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;

            var emailAt = text.IndexOf('|');
            var code = (emailAt < 0 ? text : text.Substring(0, emailAt)).Trim().ToUpperInvariant();
            var email = emailAt < 0 ? null : text.Substring(emailAt + 1);

            var parts = code.Split('-');
            uint version, token, features, date, checksum;
            DateTime created;
            if (parts.Length != 6
                || !uint.TryParse(parts[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out version)
                || !uint.TryParse(parts[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out token)
                || !uint.TryParse(parts[2], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out features)
                || !uint.TryParse(parts[3], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out date)
                || !DateTime.TryParseExact(parts[4], DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out created)
                || !uint.TryParse(parts[5], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out checksum))
                return null;

            var serial = new Serial(version, token, features, date, created, email);
            return serial.Code == code ? serial : null;
        }

        /// <summary>
        /// FNV-1a over the text, folded to 16 bits.
        /// </summary>
        private static uint Checksum(string text)
        {
            uint hash = 2166136261;
            foreach (var b in Encoding.ASCII.GetBytes(text))
                hash = (hash ^ b) * 16777619;
            return (hash >> 16) ^ (hash & 0xFFFF);
        }

        private static uint NewToken()
        {
            var bytes = new byte[4];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            return BitConverter.ToUInt32(bytes, 0);
        }
    }

    public static class SerialExtensions
    {
        /// <summary>
        /// False for null; a serial must name at least one feature.
        /// </summary>
        public static bool IsValidSerial(this Serial serial)
        {
            return serial != null && (serial.Features & ~Serial.FLAGS_MASK) != 0;
        }

        /// <summary>
        /// True when a valid serial is set that is in force at the given time: any licence, or a
        /// trial that has not expired and, for a time trial, has not run past its end.
        /// </summary>
        public static bool Check(this DocObj<Serial> serial, DateTime at)
        {
            var value = serial.Value;
            if (!value.IsValidSerial() || value.IsTrialExpired)
                return false;
            return !value.IsTrialLimitedTime || at.ToUniversalTime() <= value.ToExpiryDate();
        }
    }
}
