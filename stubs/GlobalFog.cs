// Stand-in for the Standard Assets fog image effect (which cannot be had here): a behaviour that can
// be switched on and off, and draws nothing.
using UnityEngine;

public class GlobalFog : MonoBehaviour
{
}
