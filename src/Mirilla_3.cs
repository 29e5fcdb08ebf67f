/*
 * Moves a crosshair by input axes inside a fixed box and, on fire, enables its circle collider for
 * two frames while spending a ten-shot clip drawn as plus signs. Firing on an empty clip flashes
 * the label red until a reload, and the shared Resaltar flag keeps one flash loop per empty clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mirilla_3 : MonoBehaviour
{
    private CircleCollider2D puntoMira;
    private AudioSource miAudio, miAudioDualShock, miAudioReload;
    public Text BalasText;
    public Text BalasTextTexto;
    private Color colorOriginal;
    private int Balas = 10;
    private float PosX, PosY;
    private bool Resaltar = true;
    //////////////////
    public void Awake()
    {
        puntoMira = GetComponent<CircleCollider2D>();
        // Needs at least two AudioSource components on this object: the first plays the shot, the
        // second the reload.
        miAudio = GetComponents<AudioSource>()[0];
        miAudioReload = GetComponents<AudioSource>()[1];
    }
    //////////////////
    void Start()
    {
        colorOriginal = BalasTextTexto.color;
    }
    public void FixedUpdate()
    {
        // Adds the axis value every physics step; e.g. x 4.6 with axis 1 gives 5.6, clamped to 5.
        PosX = transform.localPosition.x + Input.GetAxis("Horizontal");
        PosY = transform.localPosition.y + Input.GetAxis("Vertical");
        //////////////////////////////
        if (PosX < -5)
        {
            PosX = -5;
        }
        else if (PosX > 5)
        {
            PosX = 5;
        }

        if (PosY < -3)
        {
            PosY = -3;
        }
        else if (PosY > 3.5f)
        {
            PosY = 3.5f;
        }
        //////////////////////////////
        transform.localPosition = new Vector3(PosX, PosY, 0);
    }

    ///////////////////
    void Update()
    {
        if (Controlador_3.instancia.SePuedeDisparar && Balas > 0)
        {
            if (Input.GetKeyDown(KeyCode.Joystick1Button0) || Input.GetMouseButtonDown(0))
            {
                puntoMira.enabled = true;
                miAudio.Play();
                StartCoroutine(DesabilitarMira());
                Balas--;
                ActualizarBalas();
            }
        }

        // On the shot that empties the clip, this also runs in the same frame, so the flash starts
        // with the last shot.
        if (Balas == 0)
        {
            if (Input.GetKeyDown(KeyCode.Joystick1Button0) || Input.GetMouseButtonDown(0))
            {
                StartCoroutine(ResaltarRecargar());
            }
        }

        if(Input.GetKeyDown(KeyCode.Joystick1Button5) || Input.GetMouseButtonDown(2) || Input.GetKeyDown(KeyCode.R))
        {
            Balas = 10;
            ActualizarBalas();
            miAudioReload.Play();
            Resaltar = true;
        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button1) || Input.GetMouseButtonDown(1))//si presionan clic derecho que vuelva al centro
        {
            transform.localPosition = Vector2.zero;
        }
    }
    ///////////////////////
    IEnumerator DesabilitarMira()
    {
        yield return null;
        yield return null;
        puntoMira.enabled = false;
    }

    IEnumerator ResaltarRecargar()
    {
        if (Resaltar)
        {
            Resaltar = false;

            // The loop ends once a reload sets Balas above zero, after restoring the original
            // colour.
            while (Balas == 0)
            {
                yield return new WaitForSeconds(0.3f);
                BalasTextTexto.color = Color.red;
                yield return new WaitForSeconds(0.3f);
                BalasTextTexto.color = colorOriginal;
            }
        }
    }

    private void ActualizarBalas()
    {
        string Cruces = "+++++++++++++++";//son 15 de longitud
        // Substring length equals Balas, so this 15-character string allows up to 15 shots, and a
        // full clip of 10 shows ten plus signs.
        BalasText.text = Cruces.Substring(0, Balas);
    }
}
