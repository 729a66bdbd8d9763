/*
 * Clears the passenger warning once the player's bike comes within 10 units of PassengerZone, and
 * logs the action to analytics.
 */
using UnityEngine;

public class RemovePassengerHint : MonoBehaviour
{
    public Transform PassengerZone;

    void Update()
    {
        // Checking only every 30th frame keeps the distance test cheap, and an unassigned zone
        // disables the check.
        if (Time.frameCount % 30 == 0 && PassengerZone)
        {
            if (BatteryIndicator.self.isShowingPassengerWarning &&
                Vector3.Distance(PassengerZone.position, Motorcycle_Controller.self.body.position) <= 10.0f)
            {
                // The event is logged each time the check passes, that is, while the warning is
                // showing and the bike is in range.
                BatteryIndicator.hideAll();
                GoogleAnalytics.Instance.LogEvent("Forgot Passenger Action", "Player turned back and collected passengers", string.Empty, 0);
            }

        }
    }
}
