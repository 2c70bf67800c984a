using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class gpgsManager : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);


        GooglePlayGames.PlayGamesPlatform.Activate();

        // Authenticate and register a ProcessAuthentication callback
        // This call needs to be made before we can proceed to other calls in the Social API
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                Debug.Log("Authentication successful");
                string userInfo = "Username: " + Social.localUser.userName +
                    "\nUser ID: " + Social.localUser.id +
                    "\nIsUnderage: " + Social.localUser.underage;
                Debug.Log(userInfo);
            }
            else
                Debug.Log("Authentication failed");
        });


    }
}
