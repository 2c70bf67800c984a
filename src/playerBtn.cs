using UnityEngine;
using UnityEngine.UI;


/***************************************************

>>>SCRIPT TO CONTROL PLAYER USE BUTTON

***************************************************/

public class playerBtn : MonoBehaviour
{
    Image rend;

	void Start ()
    {
        rend = GetComponent<Image>();
	}

    /// <summary>
    /// Shows the use button while the robot is inside a use sensor, and hides it when it leaves.
    /// </summary>
    public void UseToggle(bool state)
    {
        rend.enabled = state;
    }
}
