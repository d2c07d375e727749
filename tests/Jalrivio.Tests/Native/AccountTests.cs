/*
 * Checks registration, sign-in and session restore through Core instances on a temporary store
 * file, expecting refusals as CoreException.Server with an HTTP-style status and signed-out calls
 * as CoreException.SignedOut.
 */
using Jalrivio.Native;
using Xunit;

namespace Jalrivio.Tests.Native;

/// <summary>Sign-up and sign-in through the app's own Core over the nv_core stand-in.</summary>
public class AccountTests
{
    /// <summary>
    /// The GUID in the name gives each call its own store file, so no test sees another's accounts.
    /// </summary>
    internal static string NewStore() => Path.Combine(Path.GetTempPath(), $"jalrivio-{Guid.NewGuid():N}.db");

    [Fact]
    public void RegisterSignInAndRestoreOnASecondCore()
    {
        var store = NewStore();
        using var core = Core.WithStore("http://localhost:1", store);
        var signedUp = core.Register("Ada", "ada@example.com", "correct horse");
        Assert.Equal("ada@example.com", signedUp.User.Email);

        var signedIn = core.SignIn("ada@example.com", "correct horse");
        Assert.Equal(signedUp.User.Id, signedIn.User.Id);
        Assert.Equal(signedIn.RefreshToken, core.RefreshToken());

        var wrong = Assert.Throws<CoreException.Server>(() => core.SignIn("ada@example.com", "wrong"));
        Assert.Equal(401, wrong.status);

        // A second Core on the same store, opened while the first is still open, gets the user
        // back from the refresh token alone.
        using var second = Core.WithStore("http://localhost:1", store);
        var restored = second.RestoreSession(signedIn.RefreshToken);
        Assert.Equal("Ada", restored.User.Name);
        Assert.Equal(signedUp.User.Id, second.User().Id);
    }

    [Fact]
    public void UnknownEmailAndTakenEmailAreRefused()
    {
        using var core = Core.WithStore("http://localhost:1", NewStore());
        Assert.Throws<CoreException.Server>(() => core.SignIn("nobody@example.com", "x"));
        core.Register("Bo", "bo@example.com", "pw");
        // Only the letter case differs from the registered address, yet the answer is 409, so
        // taken emails are matched without regard to case.
        var taken = Assert.Throws<CoreException.Server>(() => core.Register("Bo", "BO@example.com", "pw"));
        Assert.Equal(409, taken.status);
    }

    [Fact]
    public void UserAndWorkspacesSignedOutThrowSignedOut()
    {
        using var core = Core.WithStore("http://localhost:1", NewStore());
        Assert.Throws<CoreException.SignedOut>(() => core.User());
        Assert.Throws<CoreException.SignedOut>(() => core.Workspaces());
    }
}
