namespace ZENMETIX.Toolbox.Security.Encryption
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    using ZENMETIX.Toolbox.Data.Extensions;
    using ZENMETIX.Toolbox.Exceptions;

    public static class EncryptionHelper
    {

        /// <summary>

        /// Genererar ett slumpmässigt ord (salt) med n antal tecken.

        /// </summary>

        /// <param name="length">Längden på genererade ordet</param>
        public static string GenerateSalt(int length = 16)
        {
            // base64 encoding ökar alltid resultatet med 33%
            // Första värdet måste alltid vara 6 byte. Detta för att matcha antal tecken i vår teckentabell.
            // Strängen måste också vara delbar med 8(bitar)
            // datalängd(antal tecken) * 6 le ltal som är delbart med 8
            // 12
            // 24
            // 48
            // 96        
            int lSaltLength = length * 6 / 8;

            RNGCryptoServiceProvider lRngCryptoServiceProvider = new RNGCryptoServiceProvider();

            byte[] lSaltBuffer = new byte[lSaltLength];

            lRngCryptoServiceProvider.GetBytes(lSaltBuffer);

            return Convert.ToBase64String(lSaltBuffer);
        }

        /// <summary>
        /// Krypterar en strängtext med hjälp av SHA512
        /// </summary>
        /// <param name="password">Lösenordet som skall krypteras</param>
        /// <param name="salt">Slumpmässigt ord som hjälper att försvaga en hashtabells effektivitet</param>
        public static string EncryptPassword(string password, string salt)
        {
            if (password.IsNullOrEmpty())
            {
                throw new StringNullOrEmptyException("password");
            }
            if (salt.IsNullOrEmpty())
            {
                throw new StringNullOrEmptyException("salt");
            }

            return GetSha512(salt + password);
        }

        /// <summary>
        /// Returnerar en hash sträng på invärdet med hjälp av SHA512
        /// </summary>
        /// <param name="data">Strängen som skall hashas</param>
        private static string GetSha512(string data)
        {
            if (data.IsNullOrEmpty())
            {
                throw new StringNullOrEmptyException("data");
            }
            byte[] lBytes = Encoding.UTF8.GetBytes(data);

            using (SHA512Managed lSha512Managed = new SHA512Managed())
            {
                byte[] lHashBytes = lSha512Managed.ComputeHash(lBytes);
                return lHashBytes.ToHex();
            }
        }

        /// <summary>
        /// Computes a MD5 hash for the specified file.
        /// </summary>
        /// <param name="filename">File to be hashed.</param>
        /// <returns>String with the MD5 hash.</returns>
        public static string GetMd5HashFromFile(string filename)
        {
            using (MD5 lMd5 = MD5.Create())
            {
                using (FileStream lFileStream = File.OpenRead(filename))
                {
                    return BitConverter.ToString(lMd5.ComputeHash(lFileStream)).Replace("-", string.Empty);
                }
            }
        }

        
    }
}
