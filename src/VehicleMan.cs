using UnityEngine;

/// <summary>
/// The scene's cars, numbered by their place in cars.
/// </summary>
public class VehicleMan : MonoBehaviour {
	public GameObject[] cars=new GameObject[0];

	private static VehicleMan s_Instance = null;
	public static VehicleMan instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(VehicleMan)) as VehicleMan;
			}
			if(s_Instance == null) {
				GameObject obj = new GameObject("VehicleMan");
				s_Instance = obj.AddComponent(typeof(VehicleMan)) as VehicleMan;
				Debug.Log("Could not locate an VehicleMan object.  AManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}

	public int getCarNumber(string rootName) {
		return System.Array.FindIndex(cars,c => c.name==rootName);
	}

	// The owner of a car's PhotonView drives it while its carEffects is active; 0 when nobody drives.
	public int getPlayerIDdriver(int carNumber) {
		if(carNumber<0 || carNumber>=cars.Length || !cars[carNumber].GetComponent<carEffects>().isActive) {
			return 0;
		}
		return cars[carNumber].GetComponent<PhotonView>().ownerId;
	}
}
