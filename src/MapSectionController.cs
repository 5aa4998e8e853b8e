using UnityEngine;

/// <summary>
/// A section of the map, the parent of its level nodes.
/// </summary>
public class MapSectionController : MonoBehaviour
{
}
