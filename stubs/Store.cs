// Stand-in for the app store's billing, which is not rebuilt: no store is reached. Every purchase
// answers unpaid; only a test's own call to PayForTests makes it answer paid.
public static class Store
{
	static bool paying;

	public static void PayForTests(bool pay) => paying = pay;

	public static bool Purchase(string productName)
	{
		UnityEngine.Debug.Log("Store purchase " + productName + (paying ? ": paid" : ": unpaid"));
		return paying;
	}
}
