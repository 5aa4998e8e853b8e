using UnityEngine;

/// <summary>
/// The empty Update override means base Tile.Update never runs for holes.
/// </summary>
public class HoleTile : Tile
{
    // Use this for initialization
    private void Start()
    {
    }

    protected override void Update()
    {
    }
}
