using UnityEngine;

/// <summary>
/// Offers five more moves when a level runs out of them; its two buttons answer the offer.
/// </summary>
public class MoreMovesController : MonoBehaviour
{
    public delegate void Completed(bool addMoves);

    public Completed OnComplete;

    public void Enter()
    {
        GetComponent<Animation>().Play("message_in");
    }

    public void OnYesPressed()
    {
        exit(true);
    }

    public void OnNoPressed()
    {
        exit(false);
    }

    private void exit(bool addMoves)
    {
        GetComponent<Animation>().Play("message_out");
        OnComplete(addMoves);
    }
}
