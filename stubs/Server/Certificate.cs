// Stand-in servers' certificate: one self-signed certificate for localhost and the accounts service's host names, kept in ~/.game-server-cert.pfx and trusted through the current user's Root store.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

public static class Certificate
{
    public static readonly string[] Names = { "localhost", "global.accounts.example", "global.game-accounts.example", "global.gameservers.example" };
    static readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-server-cert.pfx");
    static X509Certificate2 cert;

    /// <summary>Loads the certificate from its file, or makes it; either way the current user's Root store trusts it.</summary>
    public static X509Certificate2 Get()
    {
        if (cert != null) return cert;
        if (File.Exists(file)) cert = X509CertificateLoader.LoadPkcs12FromFile(file, null, X509KeyStorageFlags.Exportable);
        if (cert == null || cert.NotAfter < DateTime.Now.AddDays(1))
        {
            using RSA key = RSA.Create(2048);
            // A subject of its own, so that no older stand-in certificate in the store is taken for its issuer.
            var request = new CertificateRequest("CN=localhost, OU=stand-in " + Guid.NewGuid().ToString("N"), key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            foreach (string n in Names) names.AddDnsName(n);
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            using X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(5));
            File.WriteAllBytes(file, made.Export(X509ContentType.Pfx));
            cert = X509CertificateLoader.LoadPkcs12FromFile(file, null, X509KeyStorageFlags.Exportable);
        }
        using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadWrite);
        if (store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false).Count == 0)
            store.Add(X509CertificateLoader.LoadCertificate(cert.RawData));
        return cert;
    }
}
