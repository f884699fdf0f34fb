using OtpNet;

namespace ZENMETIX.Toolbox.Security
{
    /// <summary>
    /// Helper class for TFA: uses the Otp.NET library
    /// </summary>
    public static class TfaAuthHelper
    {
        /// <summary>
        /// Check if the OTP is valid
        /// </summary>
        /// <param name="otp">Code to validate</param>
        /// <param name="secret">Base32 encoded secret key</param>
        /// <returns>True if code is valid</returns>
        public static bool IsOtpValid(string otp, string secret)
        {
            long timeStepMatched;
            var bytes = Base32Encoding.ToBytes(secret);
            var totp = new Totp(bytes);
            return totp.VerifyTotp(otp, out timeStepMatched, VerificationWindow.RfcSpecifiedNetworkDelay);
        }

        /// <summary>
        /// Generates a random secure key
        /// </summary>
        /// <returns>A random secure key</returns>
        public static string GenerateSecret()
        {
            return Base32Encoding.ToString(KeyGeneration.GenerateRandomKey(10));
        }
    }
}
