/*
 * Selects at most one cheese: it probes the overlap point, then the external point, and sends
 * CheeseSelected with this transform to the first cheese found.
 */
using UnityEngine;

public class DetectorSpiner : MonoBehaviour
{


    public Transform overlapPoint, externalPoint;

    ///<summary>
    /// Function to find a cheese under the detection points and select it
    ///</summary>
    public void DetectCheese()
    {
        // A 0.001-wide box acts as a point probe.
        Collider2D[] whatIsOver = Physics2D.OverlapBoxAll(overlapPoint.position, Vector2.one * 0.001f, 0);

        foreach (Collider2D go in whatIsOver)
        {
            CheeseController cheese = go.GetComponent<CheeseController>();
            if (cheese != null)
            {
                cheese.SendMessage("CheeseSelected", transform);
                return;
            }
        }

        // Reached only when nothing under the overlap point had a CheeseController.
        whatIsOver = Physics2D.OverlapBoxAll(externalPoint.position, Vector2.one * 0.001f, 0);

        foreach (var go in whatIsOver)
        {
            CheeseController cheese = go.GetComponent<CheeseController>();
            if (cheese != null)
            {
                cheese.SendMessage("CheeseSelected", transform);
                return;
            }
        }
    }
   
}
