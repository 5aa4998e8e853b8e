using UnityEngine;

/// <summary>
/// A cell of the board. X and Y are the tile's cell; MoveTo eases the tile from cell (X, Y) to
/// another, one unit a cell.
/// </summary>
public class Tile : MonoBehaviour
{
    public int X;
    public int Y;

    /// <summary>
    /// Set on the spacer: fillGaps lets every other tile fall past it.
    /// </summary>
    [SerializeField]
    public bool Immovable;

    private const float MoveTime = 0.4f;
    private float moveTimer = MoveTime;
    private Vector3 moveFrom;
    private Vector3 moveTarget;

    public void MoveTo(int x, int y)
    {
        // A tile still on its way moves on from the cell it was heading for.
        Vector3 cell = moveTimer < MoveTime ? moveTarget : transform.localPosition;
        moveFrom = transform.localPosition;
        moveTarget = new Vector3(cell.x + x - X, cell.y + y - Y, cell.z);
        moveTimer = 0f;
    }

    protected virtual void Update()
    {
        if (moveTimer < MoveTime)
        {
            moveTimer = Mathf.Min(MoveTime, moveTimer + Time.deltaTime);
            transform.localPosition = moveTimer < MoveTime
                ? EaseFunctions.ease(EaseFunctions.EaseFunction.EASEOUTBOUNCE, moveFrom, moveTarget, moveTimer / MoveTime)
                : moveTarget;
        }
    }
}
