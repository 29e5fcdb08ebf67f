/*
 * Scrolls a sky object left at 0.3 units per second and wraps it to x = 20 once it reaches x =
 * -20.
 */
using UnityEngine;

public class Cielo : MonoBehaviour
{
    private Rigidbody2D rb2d;

    private float Velocidad = -0.3f;

    public void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    public void Update()
    {
        if(transform.position.x <= -20)
        {
            transform.position = new Vector3(20, 4, 0);
        }

        rb2d.velocity = new Vector2(Velocidad, 0);
    }
}
