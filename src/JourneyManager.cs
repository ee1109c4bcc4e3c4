/*
 * Exposes a static Instance property that only this class can set.
 */
using UnityEngine;

public class JourneyManager : MonoBehaviour
{
    public static JourneyManager Instance { get; private set; }
}
