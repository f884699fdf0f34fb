/*
 * Looks up an X.509 certificate by subject name in the given certificate store and location,
 * opening the store read-only. It returns the first match and logs a warning when several
 * certificates match. It returns null when none match, and also when any exception occurs, which
 * it logs.
 */
using System;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;


namespace ZENMETIX.Toolbox.Security.Certificates
{
    public class CertificateStore
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        public static X509Certificate2 GetCertificateBySubjectName(string subjectName, StoreName storeName, StoreLocation storeLocation)
        {
            Log.Debug($"Obtaining certificate with subject name {subjectName} from store {storeName} / {storeLocation}");

            try
            {
                X509Store certStore = new X509Store(storeName, storeLocation);
                X509Certificate2Collection certCollection = GetCollectionByName(certStore, subjectName);
                
                certStore.Close();

                if (certCollection.Count == 0)
                {
                    return null;
                }
                if (certCollection.Count > 1)
                {
                    // Which certificate comes first depends on the order in which the store
                    // enumerates them.
                    Log.Warn($"[{certCollection.Count}] certificates with subject name [{subjectName}] found. Using certificate with subject name [{certCollection[0].SubjectName}].");
                }

                return certCollection[0];
            }
            catch (Exception ex)
            {
                Log.Error("Could not obtain certificate with subject name " + subjectName + ".", ex);
                return null;
            }
        }

        private static X509Certificate2Collection GetCollectionByName(X509Store certStore, string subjectName)
        {
            certStore.Open(OpenFlags.ReadOnly);
            // FindBySubjectName matches any subject that contains the text. Setting validOnly to
            // false keeps expired or unverifiable certificates in the result.
            return certStore.Certificates.Find(X509FindType.FindBySubjectName, subjectName, false);
        }
    }
}
