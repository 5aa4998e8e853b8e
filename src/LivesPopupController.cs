using UnityEngine;

/// <summary>
/// The popup telling that no lives are left; LevelNodeController plays its Animation.
/// </summary>
public class LivesPopupController : MonoBehaviour
{
}
