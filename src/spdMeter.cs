using UnityEngine;

/// <summary>
/// Speed meter of the in-game GUI; only held as a field there.
/// </summary>
public class spdMeter : MonoBehaviour
{
}
