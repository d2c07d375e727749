namespace Jalrivio.Windows.Data;

/// <summary>
/// A published update for this machine: its version, the installer's HTTPS address, the installer
/// kind ("nsis" for an .exe setup, "msi") and the minisign signature of the installer's bytes.
/// </summary>
public sealed record UpdateOffer(string Version, string Url, string Kind, string Signature);
