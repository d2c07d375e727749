using Windows.Security.Credentials;

namespace Jalrivio.Windows.Data;

/// <summary>
/// The refresh token in the Windows password vault, one entry per server.
/// </summary>
internal static class CredentialStore
{
    private const string Resource = "Jalrivio refresh token";

    /// <summary>The token this PC has on record, or null when there is none.</summary>
    public static string? Read(string server)
    {
        try
        {
            // Retrieve throws when no token is stored for this server; the catch turns that into
            // null.
            var credential = new PasswordVault().Retrieve(Resource, server);
            credential.RetrievePassword();
            return credential.Password;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>Store the token on this PC.</summary>
    public static void Write(string server, string token)
    {
        // Vault failures are dropped, so the caller cannot tell whether the token was kept.
        try { new PasswordVault().Add(new PasswordCredential(Resource, server, token)); }
        catch
        {
        }
    }

    /// <summary>Forget the token on this PC.</summary>
    public static void Delete(string server)
    {
        try
        {
            var vault = new PasswordVault();
            // A missing entry makes Retrieve throw, which is ignored, so deleting twice is
            // harmless.
            vault.Remove(vault.Retrieve(Resource, server));
        }
        catch
        {
        }
    }
}
