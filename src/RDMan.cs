/*
 * Manages a fixed pool of ragdolls and death markers over a Photon network. When a player dies,
 * requestRagdoll asks the master client to choose a ragdoll. The master broadcasts that ragdoll's
 * name to every client. Each client then hides the player and activates the ragdoll and the marker
 * whose number suffix matches. Start must run first, because every later lookup goes by the names
 * it assigns.
 */
using UnityEngine;

public class RDMan : Photon.MonoBehaviour
{
    public GameObject deadplayerMarker;
    public GameObject[] aMarkers;
    GameObject[] aplayerRD;

    private string state  = "init";
    private static RDMan s_Instance = null;

    /// <summary>
    /// Returns the cached RDMan, or else finds one in the scene, or else creates a new GameObject
    /// carrying an RDMan component.
    /// </summary>
    public static RDMan instance
    {
		get {
			if (s_Instance == null) {
				s_Instance =  (RDMan)FindObjectOfType(typeof(RDMan));
			}
			
			if (s_Instance == null)  {
				var obj = new GameObject("RDMan");
				s_Instance = (RDMan)obj.AddComponent(typeof(RDMan));
				 Debug.Log ("Could not locate an RDMan object.  AManager was Generated Automaticly.");
			}
			

			return s_Instance;
		}
	}

    void Start()
    {
        //	find all the ragdolls in the scene
        aplayerRD = GameObject.FindGameObjectsWithTag("playerRD");
        // Numbering from 1 gives playerRD1, playerRD2 and so on, in the order
        // FindGameObjectsWithTag returns them. The markers below get playerXD1, playerXD2, so the
        // nth ragdoll pairs with the nth marker.
        int idx = 1;
        foreach (GameObject player in aplayerRD)
        {
            player.name = "playerRD" + idx.ToString();
            dd("playerRD name=" + player.name);
            player.GetComponent<RDscript>().reset();
            player.active = false;
            idx++;
        }

        //	find all the deadplayer markers
        aMarkers = GameObject.FindGameObjectsWithTag("deadplayer");
        idx = 1;
        foreach (GameObject marker in aMarkers)
        {
            marker.name = "playerXD" + idx.ToString();
            marker.transform.position = Vector3.zero;
            idx++;
        }
    }


    public void requestRagdoll(int pid, Vector3 pos, Quaternion rot)
    {
        // Only the master client picks the ragdoll, so every client receives the same name.
        photonView.RPC("rpc_requestRagdoll", PhotonTargets.MasterClient, pid, pos, rot);
    }
    [RPC]
    void rpc_requestRagdoll(int pid, Vector3 pos, Quaternion rot)
    {
        dd("rpc_requestRagdoll..<<<MC>>>...playerID" + pid);
        string rd = getRagdoll();
        photonView.RPC("rpc_sendRagdollNotice", PhotonTargets.All, pid, rd, pos, rot);

    }
    [RPC]
    void rpc_sendRagdollNotice(int pid, string rdname, Vector3 pos, Quaternion rot)
    {
        dd("rpc_sendRagdollNotice..<<<MC>>>...playerID" + pid + ", rdname=" + rdname);
        // The dead player is looked up by the name "playerID" plus pid. If either the player or
        // the ragdoll is not found, an error is logged and nothing changes.
        GameObject player = GameObject.Find("playerID" + pid);
        GameObject ragdoll = null;
        foreach (GameObject rd in aplayerRD)
        {
            MonoBehaviour.print(rd.name);
            if (rd.name == rdname)
            {
                ragdoll = rd;
                break;
            }
        }
        if (player)
        {
            if (ragdoll)
            {
                createRagDoll(player, ragdoll, pos, rot);
            }
            else
            {
                dd("ERROR unable to find ragdoll " + rdname);
            }

        }
        else
        {
            dd("ERROR unablke to find dead playerID" + pid);
        }
    }

    string getRagdoll()
    {
        // Returns the first inactive ragdoll, activating it at once. If all are active, it reuses
        // the one with the smallest lastactive. For example, with lastactive values 5, 2 and 9,
        // the second is reused and restamped with Time.time.
        float timelast = 11111111;
        GameObject oldestRD = null;
        string name = string.Empty;

        foreach (GameObject player in aplayerRD)
        {
            if (!player.activeSelf)
            {
                dd("playerRD " + player.name + " is  not active ");

                player.SetActive(true);
                player.GetComponent<RDscript>().lastactive = Time.time;
                return player.name;
            }
            else
            {
                dd("playerRD " + player.name + " is active ");
                float t = player.GetComponent<RDscript>().lastactive;
                if (t < timelast)
                {
                    timelast = t;
                    oldestRD = player;
                }
            }
        }
        //	if all are active, take the ragdoll that was activated longest ago
        name = oldestRD.name;
        oldestRD.GetComponent<RDscript>().lastactive = Time.time;
        return name;
    }


    void createRagDoll(GameObject player, GameObject playerRD, Vector3 pos, Quaternion rot)
    {
        dd(" ok created ragdoll for player " + player + " is " + playerRD);
        Vector3 v3 = player.transform.position;
        // The player is moved far below the scene rather than destroyed or deactivated.
        v3.y = -1000;
        player.transform.position = v3;

        //	make adjustments to center and turn direcion
        pos.y += .3f;
        rot.x += -.2f;

        playerRD.SetActive(true);
        playerRD.GetComponent<RDscript>().activate(pos, rot);
        GameObject zt = playerRD.GetComponent<RDscript>().zombieTarget;
        // The marker is matched to the ragdoll by its number suffix and placed at the adjusted
        // position. It is then handed the ragdoll's zombieTarget transform.
        GameObject smarker = getMarker(playerRD.name);
        smarker.transform.position = pos;
        smarker.GetComponent<deadplayer>().activate(zt.transform);

        // Only the client whose own player died switches its camera to follow the marker.
        if (player == GameManager.instance.player)
        {
            GameManager.instance.setCameraDieTarget(smarker.transform);
        }
    }

    void dd(string msg)
    {
        Debug.Log(msg);
    }


    GameObject getMarker(string rdname)
    {
        MonoBehaviour.print("getMarker..." + rdname);

        foreach (GameObject marker in aMarkers)
        {
            // Marker and ragdoll names share an 8-character prefix, so the number starts at index
            // 8: "playerRD13" and "playerXD13" both give "13". Returns null if no marker matches.
            string s = marker.name.Substring(8);
            // Both names are cut at index 8, so any name shorter than 8 characters makes Substring
            // throw.
            string r = rdname.Substring(8);
            dd("got dead marker name=" + s);

            if (s == r)
            {
                return marker;
            }
        }

        return null;
    }


    /// <summary>
    /// Sends one RPC per active ragdoll to all other clients. Each RPC carries the ragdoll's name
    /// and current pose.
    /// </summary>
    public void sendRagDollPositions(int pid)
    {
        foreach (GameObject player in aplayerRD)
        {
            if (player.active)
            {
                MonoBehaviour.print("MC sending player ragdoll..." + player.name);
                photonView.RPC("rpc_sendRagdollPositions", PhotonTargets.Others, pid, player.name, player.transform.position, player.transform.rotation);
            }
        }
    }

    [RPC]
    void rpc_sendRagdollPositions(int pid, string rdname, Vector3 pos, Quaternion rot)
    {
        foreach (GameObject player in aplayerRD)
        {
            MonoBehaviour.print("RPC_Sendragdollposition " + player.name + " = send name " + rdname + "?");
            // The receiver matches by the name assigned in its own Start, so the pose lands on the
            // same slot only if both clients numbered their ragdolls in the same order.
            if (player.name == rdname)
            {
                player.transform.position = pos;
                player.transform.rotation = rot;
                // The pose is applied before activation, so the ragdoll appears at the sent
                // position.
                player.active = true;
                break;
            }
        }
    }
}
