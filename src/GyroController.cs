using UnityEngine;

// Registered by LuaBinder; it has no members of its own.
public class GyroController : MonoBehaviour
{
}
