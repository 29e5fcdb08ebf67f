/*
 * Launches the hat with an impulse when enabled, either up or diagonally, and freezes it by making
 * the body kinematic with zero velocity whenever its local height is at or below 1.4.
 */
using UnityEngine;

public class Sombrero : MonoBehaviour
{
    private Rigidbody2D rb;
    public bool Diagonal;
    ////////////////
    public void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }
    ////////////////
    public void OnEnable()
    {
        if (Diagonal)
        {
            rb.AddForce(new Vector2(1, 1) * 5, ForceMode2D.Impulse);
        }
        else
        {
            rb.AddForce(Vector2.up * 7, ForceMode2D.Impulse);
        }
    }

    public void Update()
    {
        if (transform.localPosition.y <= 1.4f)
        {
            rb.bodyType = RigidbodyType2D.Kinematic;
            rb.velocity = Vector2.zero;
        }
    }
}
