// Stand-in for Firebase Authentication for Unity (Firebase.Auth): nobody is signed in to Firebase, so signing out changes nothing.
namespace Firebase.Auth
{
	public sealed class FirebaseUser
	{
		internal FirebaseUser()
		{
		}
	}

	public sealed class FirebaseAuth
	{
		FirebaseAuth()
		{
		}

		public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

		public void SignOut()
		{
		}
	}
}
