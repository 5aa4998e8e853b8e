/*
 * Controls one letter tile: shows its letter sprite, tints the background for hover and for
 * accepted or rejected words, and plays fire and removal effects. An accepted or rejected tint
 * lasts ColorTime seconds, counted down in Update, which then restores the normal color.
 * RemoveTile marks the tile Dead and destroys it one second later, and MouseOut does nothing for
 * dead tiles.
 */
using UnityEngine;

public class LetterTile : Tile
{
    // Use this for initialization
    private void Start()
    {
        Dead = false;
        backgroundSprite.color = normalColor;
    }

    private float colorTimer = 0f;
    private float ColorTime = 0.25f;
    private Color color = Color.white;

    private const float yOffset = 0.1f;
    /// <summary>
    /// Subtracting this from a char indexes the sprite array: 'a' (code 97) uses letters[0] and 'c'
    /// uses letters[2].
    /// </summary>
    public const int characterOffset = 97;

    [SerializeField]
    private Sprite[] letters;

    [SerializeField]
    private SpriteRenderer letterSprite;

    [SerializeField]
    private SpriteRenderer backgroundSprite;

    [SerializeField]
    private ParticleSystem fireParticles;

    [SerializeField]
    private ParticleSystem explosionParticles;

    [SerializeField]
    private Color normalColor;

    [SerializeField]
    private Color selectedColor;

    [SerializeField]
    private Color acceptedColor;

    [SerializeField]
    private Color rejectedColor;

    private char letter;

    public char Letter
    {
        get
        {
            return letter;
        }

        set
        {
            letter = value;
            // Only characters from 'a' up to 'a' plus the sprite count are valid. 'A' (65) gives
            // index -32 and throws IndexOutOfRangeException.
            letterSprite.sprite = letters[value - characterOffset];
        }
    }

    private bool hovering;

    public bool Hovering
    {
        get
        {
            return hovering;
        }
    }

    public bool Dead;
    private Vector3 defaultScale;
    private Vector3 selectedScale;

    protected override void Update()
    {
        base.Update();
        if (colorTimer > 0)
        {
            colorTimer -= Time.deltaTime;
            // The timer drops below zero only once, so the normal color is restored a single time
            // and later frames skip the block.
            if (colorTimer < 0)
            {
                backgroundSprite.color = normalColor;
            }
        }
    }

    public bool IsNeighbour(LetterTile other)
    {
        int xDelta = Mathf.Abs(other.X - X);
        int yDelta = Mathf.Abs(other.Y - Y);

        // Diagonals count as neighbours, and a tile at the same position also returns true.
        return (xDelta <= 1 && yDelta <= 1);
    }

    public void MouseIn()
    {
        hovering = true;
        backgroundSprite.color = selectedColor;
    }

    public void WordAccepted()
    {
        backgroundSprite.color = acceptedColor;
        colorTimer = ColorTime;
        RemoveTile();
    }

    public void RemoveTile()
    {
        this.GetComponentInChildren<Animation>().Play("disappear");
        Dead = true;
        explosionParticles.Play();
        // The one-second delay gives the disappear animation and the explosion particles time to
        // play before the object is removed.
        Destroy(gameObject, 1f);
    }

    public void WordRejected()
    {
        backgroundSprite.color = rejectedColor;
        colorTimer = ColorTime;
    }

    public void MouseOut()
    {
        if (Dead)
        {
            return;
        }
        hovering = false;
        backgroundSprite.color = normalColor;
    }

    public void AddFire()
    {
        fireParticles.Play();
    }

    public void StopFire()
    {
        fireParticles.Stop();
        // Clear removes particles that are already alive, so the fire vanishes at once instead of
        // fading out.
        fireParticles.Clear();
    }
}
