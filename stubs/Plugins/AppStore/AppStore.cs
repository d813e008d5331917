// Stand-in for the app store's in-app billing (OpenIAB in the product): a purchase is never paid here.
// Only a test's own call to SetPaidForTests may make purchases succeed.
public static class AppStore
{
	static bool paidForTests;

	public static bool Purchase(string productId)
	{
		UnityEngine.Debug.Log("[AppStore] purchase " + productId + (paidForTests ? ": paid" : ": unpaid"));
		return paidForTests;
	}

	public static void SetPaidForTests(bool paid) { paidForTests = paid; }
}
