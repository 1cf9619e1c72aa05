/*
 * Opens the trade UI of the PlayerUnit above any collider tagged CivilBody that enters this
 * trigger, and calls BackTradeUI when that collider leaves.
 */
using UnityEngine;

public class Antena : MonoBehaviour
{

    private void OnTriggerEnter(Collider Coll)
    {
        if (Coll.gameObject.CompareTag("CivilBody"))
        {
            Coll.gameObject
            .GetComponentInParent<PlayerUnit>()
            .CallTradeUI();
        }
    }



    private void OnTriggerExit(Collider Coll)
    {
        if (Coll.gameObject.CompareTag("CivilBody"))
        {
            Coll.gameObject
            .GetComponentInParent<PlayerUnit>()
            .BackTradeUI();
        }
    }

}
