/*
 * Moves the crosshair from the input axes each physics step within fixed bounds. On fire it
 * briefly enables its collider, so whatever it overlaps can react to the shot. Flags on
 * Controlador.instancia gate firing and recentering, and the crosshair writes back whether it is
 * above y -5.5.
 */
using System.Collections;
using UnityEngine;

public class Mirilla : MonoBehaviour
{
    private CircleCollider2D puntoMira;
    private AudioSource      miAudio;
    private float            PosX, PosY;

    public void Awake()
    {
        puntoMira = GetComponent<CircleCollider2D>();
        miAudio   = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Horizontal input is divided by 10 to keep the crosshair in a narrow band: from x 0.45 with
    /// full right input, 0.55 is clamped to 0.5. Vertical input is not scaled and stays between -9
    /// and 1.
    /// </summary>
    public void FixedUpdate()
    {
        //En vez de distinguir que botones ocupas para X e Y, simplemente usas el nombre de los botnoes, arriba y abajo y derecha izquierda para mover la mirilla
        PosX  = transform.localPosition.x + (Input.GetAxis("Horizontal") / 10f);
        PosY  = transform.localPosition.y + Input.GetAxis("Vertical");
        //Límites de la pantalla para el Mouse
        //Par X
        if (PosX < -0.5f)
        {
            PosX = -0.5f;
        }
        else
        {
            if (PosX > 0.5f)
            {
                PosX = 0.5f;
            }
        }
        //Par Y
        if (PosY > 1f)
        {
            PosY = 1f;
        }
        else
        {
            if (PosY < -9f)
            {
                PosY = -9f;
            }
        }
        transform.localPosition = new Vector3(PosX, PosY, 0);
    }

    private void Update()
    {

        if (Controlador.instancia.SePuedeDisparar == true)
        {
            if (Input.GetKeyDown(KeyCode.Joystick1Button2) || Input.GetMouseButtonDown(0))
            {
                // The collider stays on from the shot until two frames later, which gives each
                // press a single hit window.
                puntoMira.enabled = true;
                miAudio.Play();
                StartCoroutine(DesabilitarMira());
            }
        }
        //Nada mas al empezar el juego, no tienes que presionar para vovler al centro, lo haces desde el principio
        if (Controlador.instancia.ConteoRegresivo == false)
        {
            // Right mouse or joystick button 3 snaps the crosshair back to the local origin once
            // the countdown flag is off.
            if (Input.GetKeyDown(KeyCode.Joystick1Button3) || Input.GetMouseButtonDown(1))
            {
                transform.localPosition = Vector2.zero;
            }
        }
        //Para la cuchillas cuando aparecen, usando el Script de las luces
        if (transform.localPosition.y > -5.5f)
        {
            Controlador.instancia.MirillaEnPantalla = true;
        }
        else
        {
            Controlador.instancia.MirillaEnPantalla = false;
        }
    }

    IEnumerator DesabilitarMira()
    {
        yield return null;
        yield return null;
        puntoMira.enabled = false;
    }
}
