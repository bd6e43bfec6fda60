// Stand-ins for the vehicle asset's classes (not to be had here) that the game's scripts use:
// plain, with only the members that they call. No driving, no physics.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
    public float NoS = 100;
}

public class RCC_AIWaypointsContainer : MonoBehaviour
{
    // The AI cars drive towards it.
    public Transform target;
}

public class ChopperController : MonoBehaviour { }

public class TCS_VehicleCamera : MonoBehaviour
{
    internal GameObject playerCar;

    public void SetPlayerCar(GameObject player) { playerCar = player; }
}

public class TCS_Properties
{
    public static TCS_Properties Instance { get; } = new TCS_Properties();

    public float minimumSpeedForOverSpeed = 100;
    public float timeScale = 1;
}

public class TCS_PlayerHandler : MonoBehaviour
{
    public float totalEnergy = 100;
    public int totalCoins;
    public float speed;
    public int overSpeedCoins;

    // TCS_ArenaHandler sends it when the intro ends.
    void EnableController() { GetComponent<RCC_CarControllerV3>().canControl = true; }

    // Stands in for the asset's crash damage: each crash costs the player's car 10 energy.
    void OnCollisionEnter(Collision other)
    {
        if (totalEnergy > 0)
            totalEnergy -= 10;
    }
}

public class TCS_GameplayHandler : MonoBehaviour
{
    public static TCS_GameplayHandler Instance { get { return FindObjectOfType<TCS_GameplayHandler>(); } }

    public static event System.Action<TCS_PlayerHandler> OnPlayerSpawned;
    public static event System.Action OnPlayerDied;

    // The buses, in the order the menu numbers them (PlayerPrefs "SelectedPlayer", 1-4).
    public GameObject[] vehicles;
    public Transform spawnPoint;

    TCS_PlayerHandler player;
    bool died;

    void Awake()
    {
        GameObject bus = Instantiate(vehicles[PlayerPrefs.GetInt("SelectedPlayer", 1) - 1], spawnPoint.position, spawnPoint.rotation);
        player = bus.GetComponent<TCS_PlayerHandler>();
        TCS_ArenaHandler.Instance.playerVehicle = bus;
    }

    void Start()
    {
        if (OnPlayerSpawned != null)
            OnPlayerSpawned(player);
    }

    void Update()
    {
        if (!died && player.totalEnergy <= 0)
        {
            died = true;
            if (OnPlayerDied != null)
                OnPlayerDied();
        }
    }
}
