/*
 * Unit tests for the access manager, password and folder hashing, one-time codes and the
 * certificate lookup. A nested rule grants access by comparing the given token with its pass
 * token, and the access test registers that rule under slash-separated domains, queries them and
 * removes one. The hashing test fills a fresh TestFiles folder, hashes it, adds a file and
 * compares hashes taken with and without an excluder that drops names ending in .tmp. Each test
 * builds its own objects, so the tests share no state.
 */
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using OtpNet;
using Xunit;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.Data.Flow;
using ZENMETIX.Toolbox.Security;
using ZENMETIX.Toolbox.Security.Access;
using ZENMETIX.Toolbox.Security.Certificates;
using ZENMETIX.Toolbox.Security.Encryption;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// Access rules, hashing, TOTP and certificates
    /// </summary>
    public class SecurityTests
    {
        private class TokenRule : TokenBasedAccessRule
        {
            /// <summary>
            /// Checks only that a pass token object exists, not what value it holds.
            /// </summary>
            public override bool ConfigDone() => PassToken != null;

            /// <summary>
            /// Ignores the access context and leaves the decision to the token check of the base
            /// class.
            /// </summary>
            public override bool Access(AccessContext accessContext, AccessToken token) => ValidateToken(token);
        }

        [Fact]
        public void GrantsAccessByDomainAndToken()
        {
            var manager = new AccessManager();
            Assert.True(manager.AddRule("plant/hall", new TokenRule { PassToken = new AccessToken("operator") }));
            // Registers the rule by domain parts instead of a path; with pass token "+" the guest
            // token is granted below, so "+" matches tokens other than itself.
            Assert.True(manager.AddRule(new TokenRule { PassToken = new AccessToken("+") }, "plant", "lobby"));
            var context = new AccessContext("web");

            // Leading and trailing slashes are ignored: "/plant/hall/" reaches the rule added as
            // "plant/hall".
            Assert.True(manager.Access(context, "/plant/hall/", new AccessToken("operator")));
            Assert.False(manager.Access(context, "plant/hall", new AccessToken("guest")));
            Assert.True(manager.Access(context, new AccessToken("guest"), "plant", "lobby"));
            // A rule on plant/hall grants nothing on its parent domain plant, which has no rule of
            // its own.
            Assert.False(manager.Access(context, "plant", new AccessToken("operator")));
            // An unset pass token is no open sign
            Assert.True(manager.AddRule("plant/cellar", new TokenRule { PassToken = new AccessToken("") }));
            Assert.False(manager.Access(context, "plant/cellar", new AccessToken("guest")));

            // Once the domain is removed, the operator token that passed before is refused.
            Assert.True(manager.RemoveDomain("plant/hall"));
            Assert.False(manager.Access(context, "plant/hall", new AccessToken("operator")));
        }

        [Fact]
        public void HashesPasswordsAndDirectories()
        {
            var salt = EncryptionHelper.GenerateSalt();
            Assert.NotEqual(salt, EncryptionHelper.GenerateSalt());
            Assert.Equal(EncryptionHelper.EncryptPassword("secret", salt), EncryptionHelper.EncryptPassword("secret", salt));
            Assert.NotEqual(EncryptionHelper.EncryptPassword("secret", salt), EncryptionHelper.EncryptPassword("Secret", salt));
            // The stored hash is 128 characters long, and the line above shows that it changes
            // with the case of the password.
            Assert.Equal(128, EncryptionHelper.EncryptPassword("secret", salt).Length);

            var directory = TestFiles.NewDirectory();
            File.WriteAllText(Path.Combine(directory, "a.txt"), "a");
            // Hashes the folder with SHA256; the third argument is the excluder, as the later
            // calls show.
            var hash = directory.HashForDirectory<SHA256Managed>(true, null, null);
            File.WriteAllText(Path.Combine(directory, "skip.tmp"), "b");
            // With skip.tmp excluded, the hash equals the one taken before that file was written,
            // while the plain call below sees the file and differs.
            Assert.Equal(hash, directory.HashForDirectory<SHA256Managed>(true, null, new SkipTemporaryFiles()));
            Assert.NotEqual(hash, directory.HashForDirectory<SHA256Managed>(true, null, null));
        }

        private class SkipTemporaryFiles : Excluder<string>
        {
            /// <summary>
            /// Excludes by path suffix; EndsWith(string) compares case sensitively, so a name
            /// ending in .TMP is kept.
            /// </summary>
            public override bool Exclude(string dataToTest) => dataToTest.EndsWith(".tmp");
        }

        [Fact]
        public void ValidatesTimeBasedCodes()
        {
            var secret = TfaAuthHelper.GenerateSecret();
            var code = new Totp(Base32Encoding.ToBytes(secret)).ComputeTotp();

            Assert.True(TfaAuthHelper.IsOtpValid(code, secret));
            // Picks a code that surely differs from the current one, so the check cannot pass by
            // chance.
            Assert.False(TfaAuthHelper.IsOtpValid(code == "000000" ? "111111" : "000000", secret));
            // No certificate with this subject is in the current user's personal store, so the
            // lookup yields null rather than throwing.
            Assert.Null(CertificateStore.GetCertificateBySubjectName("CN=nobody.invalid", StoreName.My, StoreLocation.CurrentUser));
        }
    }
}
