/*
 * Logs the Steam persona name at start and registers overlay and player-count handlers when Steam
 * is initialised. Each handler only writes to the log.
 */
using UnityEngine;

public class SteamScript : MonoBehaviour {

    /// <summary>
    /// Callback objects are kept in fields so they stay referenced while events arrive.
    /// </summary>
    protected Steamworks.Callback<Steamworks.GameOverlayActivated_t> m_GameOverlayActivated;
    private Steamworks.CallResult<Steamworks.NumberOfCurrentPlayers_t> m_NumberOfCurrentPlayers;


    void Start () {
        if (SteamManager.Initialized) {
            string name = Steamworks.SteamFriends.GetPersonaName();
            Debug.Log(name);
        }
        
    }
    private void OnEnable()
    {
        if (SteamManager.Initialized)
        {
            m_GameOverlayActivated = Steamworks.Callback<Steamworks.GameOverlayActivated_t>.Create(OnGameOverlayActivated);
            // This CallResult fires only for a call bound to it through Set; creating it sends no
            // request.
            m_NumberOfCurrentPlayers = Steamworks.CallResult<Steamworks.NumberOfCurrentPlayers_t>.Create(OnNumberOfCurrentPlayers);
        }
    }

    private void OnGameOverlayActivated(Steamworks.GameOverlayActivated_t pCallback)
    {
        // m_bActive is a byte that is nonzero while the overlay is open.
        if (pCallback.m_bActive != 0)
        {
            Debug.Log("Steam Overlay has been activated");
        }
        else
        {
            Debug.Log("Steam Overlay has been closed");
        }
    }

    private void OnNumberOfCurrentPlayers(Steamworks.NumberOfCurrentPlayers_t pCallback, bool bIOFailure)
    {
        // Treated as a failure when Steam reports no success or the I/O itself failed.
        if (pCallback.m_bSuccess != 1 || bIOFailure)
        {
            Debug.Log("There was an error retrieving the NumberOfCurrentPlayers.");
        }
        else
        {
            Debug.Log("The number of players playing your game: " + pCallback.m_cPlayers);
        }
    }
}
