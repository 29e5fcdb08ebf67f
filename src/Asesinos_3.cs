/*
 * Drives a killer who appears at a window. At Start he records the controller's UltimaPos, then
 * either is shot by the player or shoots after the controller's delay. Each path schedules his
 * destruction, and OnDestroy closes his window and lowers the active count.
 */
using System.Collections;
using UnityEngine;

public class Asesinos_3 : MonoBehaviour
{
    private Animator anim;
    private AudioSource miAudio;

    private int Recompeza;
    private int Posicion;

    public Transform Pistola;
    public GameObject Disparo;
    public AudioClip sonidoCayendo;
    private bool Vivo = true;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        miAudio = GetComponent<AudioSource>();
    }

    public void Start()
    {
        Posicion = Controlador_3.instancia.UltimaPos;
        // The int 1 is converted to float for this overload, so the reward is a multiple of 100
        // from 1000 to 3100. For example, 1.55 becomes 15 and then 1500.
        Recompeza = (int)(Random.Range(1, 3.1f) * 10) * 100;
        StartCoroutine(Disparar());
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // A hit counts only while both he and the player are alive. He is removed 1.5 s later.
        if (Vivo && Controlador_3.instancia.Vivo)
        {
            Vivo = false;
            anim.SetBool("Muere", true);

            Rigidbody2D rb2d = GetComponent<Rigidbody2D>();
            rb2d.AddForce(Vector2.up * 6, ForceMode2D.Impulse);
            miAudio.clip = sonidoCayendo;
            miAudio.Play();
            StartCoroutine(CayoAlPiso());
            Controlador_3.instancia.ActualizarScore(Recompeza);
            Destroy(gameObject, 1.5f);
        }
    }

    public void OnDestroy()
    {
        Controlador_3.instancia.CerraVentana(Posicion);
        Controlador_3.instancia.AsesinosActivos--;
    }

    /// <summary>
    /// Shoots only if both are alive. If the player is already dead, he is removed after 2 s
    /// instead.
    /// </summary>
    IEnumerator Disparar()
    {
        yield return new WaitForSeconds(Controlador_3.instancia.TiempoAsesinoDispara);
        if (Vivo && Controlador_3.instancia.Vivo)
        {
            Controlador_3.instancia.Vivo = false;
            anim.SetBool("Dispara", true);
            Instantiate(Disparo, Pistola);
            miAudio.Play();
            Controlador_3.instancia.SePuedeDisparar = false;
            Controlador_3.instancia.PlaySonidoMusicaFunebre();

            Destroy(gameObject, 6);
        }
        else if (!Controlador_3.instancia.Vivo)
        {
            Destroy(gameObject, 2);
        }
    }

    IEnumerator CayoAlPiso()
    {
        yield return new WaitForSeconds(0.5f);
        Controlador_3.instancia.PlaySonidoCayoAlPido();
    }
}
