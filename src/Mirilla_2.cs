/*
 * Same crosshair logic as the first mode, but driven by Controlador_2: unscaled axis movement
 * inside a wider band, a two-frame collider on fire, and MirillaEnPantalla reported from the y
 * position.
 */
using System.Collections;
using UnityEngine;

public class Mirilla_2 : MonoBehaviour
{
    private CircleCollider2D puntoMira;
    private AudioSource      miAudio, miAudioDualShock;
    private float            PosX, PosY;

    public void Awake()
    {
        puntoMira = GetComponent<CircleCollider2D>();
        miAudio   = GetComponent<AudioSource>();
    }

    public void FixedUpdate()
    {
        // The horizontal axis is not divided here, so full input moves a whole unit per physics
        // step until clamped at plus or minus 4.
        PosX  = transform.localPosition.x + Input.GetAxis("Horizontal");
        PosY  = transform.localPosition.y + Input.GetAxis("Vertical");
        //Límites de la pantalla para el Mouse
        //Par X
        if (PosX < -4f)
        {
            PosX = -4f;
        }
        else
        {
            if (PosX > 4f)
            {
                PosX = 4f;
            }
        }
        //Par Y
        if (PosY > 1f)
        {
            // Y stays between -9 and 1: from 0.5 with full up input, 1.5 is clamped to 1.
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
        if (Controlador_2.instancia.SePuedeDisparar == true)
        {
            if (Input.GetKeyDown(KeyCode.Joystick1Button2) || Input.GetMouseButtonDown(0))
            {
                puntoMira.enabled = true;
                miAudio.Play();
                StartCoroutine(DesabilitarMira());
            }
        }
        // Recentering works at any time here, with no countdown check.
        if (Input.GetKeyDown(KeyCode.Joystick1Button3) || Input.GetMouseButtonDown(1))
        {
            transform.localPosition = Vector2.zero;
        }
        //Para el murciélago cuando aparecen, usando el Script de las luces
        if (transform.localPosition.y > -5.5f)
        {
            Controlador_2.instancia.MirillaEnPantalla = true;
        }
        else
        {
            Controlador_2.instancia.MirillaEnPantalla = false;
        }
    }

    //Este Script lo tienen los 3 Modos del juego
    IEnumerator DesabilitarMira()
    {
        // The two frames with the collider on form the hit window; pressing again inside it starts
        // another coroutine.
        yield return null;
        yield return null;
        puntoMira.enabled = false;
    }
}
