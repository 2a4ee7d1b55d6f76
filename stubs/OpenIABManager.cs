// Stand-in for app-store billing (OpenIAB): nothing is owned and every purchase fails as not paid.
using UnityEngine;

public class OpenIABManager : MonoBehaviour {
	public bool paidForTest; // only a test's own code sets it, to have purchases succeed

	private static OpenIABManager s_Instance = null;
	public static OpenIABManager instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(OpenIABManager)) as OpenIABManager;
			}
			if(s_Instance == null)
			{
				GameObject amanager = new GameObject("OpenIABManager");
				s_Instance = amanager.AddComponent(typeof(OpenIABManager)) as OpenIABManager;
				Debug.Log("Could not locate an OpenIABManager object.  AManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}

	public void purchase(string sku, string caller) {
		string item = sku == "zcoins1000" ? "1000zcoins" : sku == "zcoins5000" ? "5000zcoins" : sku;
		if (paidForTest) Engine.broadcast("successPurchase_" + item, "paid " + sku);
		else Engine.broadcast("failPurchase_" + item, "not paid " + sku);
	}

	public void queryInventory() {
		Debug.Log("OpenIABManager: nothing owned");
	}
}
