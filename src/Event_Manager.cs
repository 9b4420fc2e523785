/*
 * Static pause hub: ActivatePause and DeactivatePause call every handler subscribed to the
 * matching event, and do nothing when none are.
 */
using UnityEngine;



public static class Event_Manager
{
	public delegate void Paused();
    
    public static event  Paused pause_ActivateFunctions;
    public static event Paused pause_DeactivateFunctions;

    public static void ActivatePause()
	{
		if (pause_ActivateFunctions != null)
			pause_ActivateFunctions();
    }

    public static void DeactivatePause()
    {
        if (pause_DeactivateFunctions != null)
            pause_DeactivateFunctions();
    }
}
