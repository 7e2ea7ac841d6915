// Stand-in for Firebase and Firebase.Auth: signing in with a Play Games code gives a local user; tasks are already complete and continue at once.
using System;

namespace Firebase
{
    public sealed class CompletedTask<T>
    {
        public T Result { get; private set; }
        public AggregateException Exception { get; private set; }
        public bool IsFaulted { get { return Exception != null; } }
        public bool IsCanceled { get { return false; } }

        public static CompletedTask<T> FromResult(T result) { return new CompletedTask<T> { Result = result }; }
        public static CompletedTask<T> FromException(Exception e) { return new CompletedTask<T> { Exception = new AggregateException(e) }; }

        public void ContinueWith(Action<CompletedTask<T>> continuation) { continuation(this); }
    }
}

namespace Firebase.Auth
{
    public class Credential
    {
        public string Token { get; private set; }
        public Credential(string token) { Token = token; }
    }

    public static class PlayGamesAuthProvider
    {
        public static Credential GetCredential(string serverAuthCode) { return new Credential(serverAuthCode); }
    }

    public class FirebaseUser
    {
        public string UserId { get; private set; }
        public string DisplayName { get; private set; }
        public FirebaseUser(string userId, string displayName) { UserId = userId; DisplayName = displayName; }
    }

    public class FirebaseAuth
    {
        static FirebaseAuth defaultInstance;
        public static FirebaseAuth DefaultInstance { get { return defaultInstance ?? (defaultInstance = new FirebaseAuth()); } }

        public FirebaseUser CurrentUser { get; private set; }

        public Firebase.CompletedTask<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            if (credential == null || string.IsNullOrEmpty(credential.Token))
                return Firebase.CompletedTask<FirebaseUser>.FromException(new ArgumentException("The credential has no auth code."));
            // Unlike Firebase, which checks the code with its servers, any non-empty code signs in
            // here as a user built from the machine's account name.
            CurrentUser = new FirebaseUser("local-" + Environment.UserName, Environment.UserName);
            return Firebase.CompletedTask<FirebaseUser>.FromResult(CurrentUser);
        }

        public void SignOut() { CurrentUser = null; }
    }
}
