/*
 * Runs one of two killers in the two-sided duel mode. Each instance walks in on its
 * controller-selected side to x = 3.5 or x = -3.5, waits a delay read from the controller, then
 * times its own deadline and shoots if not hit. Per-side deadline, reward, reaction time and life
 * state are written into Controlador_2. Both killers share the controller's Falta, SePuedeDisparar
 * and Destruir flags. A foul detected by either instance sets Falta, and the other instance reacts
 * to it at the top of its next Update. AsesinosActivos is decremented when a killer walks off
 * screen and one second after it is hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Asesinos_2 : MonoBehaviour
{
    private Animator anim;
    private Vector2 destino;
    private AudioSource miAudio;
    public AudioClip sonidoCayendo;
    public AudioClip sonidoCayoAlPiso;
    public AudioClip sonidoFalta;

    private bool Esperando;

    private float Tiempo;
    private float TuTiempo;

    private float Velocidad = 2.5f;
    private bool IrseYa;

    private GameObject Globo;
    private GameObject GloboFalta;
    public GameObject PanelRojo;
    public Text TextTuTime;
    /// <summary>
    /// Countdown flag for this instance, so the two killers time their deadlines independently.
    /// </summary>
    private bool MiConteoRegresivo;

    /// <summary>
    /// True until this instance has reacted to a foul, so the shared-Falta branch in Update runs at
    /// most once.
    /// </summary>
    private bool SinFalta = true;
    /// <summary>
    /// Copied from the controller in Awake, so this instance keeps its side even if the
    /// controller's flag later changes.
    /// </summary>
    private bool SaliPorDerecha = true;

    public Transform Pistola;
    public GameObject Disparo;
    private bool Vivo = true;

    public bool CaeAlPiso;

    public void Awake()
    {
        anim = GetComponent<Animator>();
        miAudio = GetComponent<AudioSource>();
        // Overwrites any inspector value with the controller's panel. The balloons and time panel
        // are then chosen for this side.
        PanelRojo = Controlador_2.instancia.PanelRojo;

        SaliPorDerecha = Controlador_2.instancia.SalirPorDerecha;

        if (SaliPorDerecha)
        {
            Globo = Controlador_2.instancia.GloboDerecho;
            GloboFalta = Controlador_2.instancia.GloboFaltaDerecha;
            TextTuTime = Controlador_2.instancia.PanelTimeDerecho.GetComponentInChildren<Text>();
        }
        else
        {
            Globo = Controlador_2.instancia.GloboIzquierdo;
            GloboFalta = Controlador_2.instancia.GloboFaltaIzquierda;
            TextTuTime = Controlador_2.instancia.PanelTimeIzquierdo.GetComponentInChildren<Text>();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // A left-side killer is mirrored and stops at x = -3.5. A right-side killer stops at x =
        // 3.5.
        if (!SaliPorDerecha)
        {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            destino = new Vector2(-3.5f, -3.1f);
        }
        else
        {
            destino = new Vector2(3.5f, -3.1f);
        }

        // Num is in tenths with the maximum excluded; for example, Num 12 gives 1.2 s. The reward
        // is a multiple of 100 from 2000 to 4000. Both are stored in this side's controller fields
        // before the HUD updates read them.
        int Num = Random.Range(Controlador_2.instancia.TiempoMinimoAsesinos, Controlador_2.instancia.TiempoMaximoAsesinos);
        if (SaliPorDerecha)
        {
            Controlador_2.instancia.TiempoAsesinoDerecho = (float)Num / 10;
            Controlador_2.instancia.AsesinoRecompenzaDerecha = (int)(Random.Range(2f, 4f) * 10) * 100;
            Tiempo = Controlador_2.instancia.TiempoAsesinoDerecho;
            Controlador_2.instancia.ActualizarHudDerecho();
            Controlador_2.instancia.ActualizarRecompenzaDerecha();
        }
        else
        {
            Controlador_2.instancia.TiempoAsesinoIzquierdo = (float)Num / 10;
            Controlador_2.instancia.AsesinoRecompenzaIzquierda = (int)(Random.Range(2f, 4f) * 10) * 100;
            Tiempo = Controlador_2.instancia.TiempoAsesinoIzquierdo;
            Controlador_2.instancia.ActualizarHudIzquierdo();
            Controlador_2.instancia.ActualizarRecompenzaIzquierda();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Reacts to a foul raised by the other instance: he freezes, shows this side's foul
        // balloon and leaves. The raising instance has already stopped sounds, played the foul
        // clip and updated lives.
        if (Controlador_2.instancia.Falta && SinFalta)
        {
            SinFalta = false;
            Esperando = true;
            anim.SetBool("Esperar", true);

            if (SaliPorDerecha)
            {
                GloboFalta.transform.localPosition = new Vector3((transform.localPosition.x * 100) - 130, GloboFalta.transform.localPosition.y, 0);
            }
            else
            {
                GloboFalta.transform.localPosition = new Vector3((transform.localPosition.x * 100) + 130, GloboFalta.transform.localPosition.y, 0);
            }

            GloboFalta.SetActive(true);
            StartCoroutine(Irse());
        }

        // Approach happens only while no foul is pending. On arrival he snaps to his side's spot
        // and starts SacarPistola.
        if (!Esperando && !Controlador_2.instancia.Falta)
        {
            float distancia_a_recorrer = Vector2.Distance(transform.localPosition, destino);
            if (distancia_a_recorrer > 0.1f)
            {
                float step = Velocidad * Time.deltaTime; // calculate distance to move
                transform.position = Vector2.MoveTowards(transform.position, destino, step);
            }
            else
            {
                Esperando = true;
                anim.SetBool("Esperar", true);

                if (SaliPorDerecha)
                {
                    transform.position = new Vector3(3.5f, -3.1f, 0);
                }
                else
                {
                    transform.position = new Vector3(-3.5f, -3.1f, 0);
                }

                Controlador_2.instancia.PlaySonidoEsperando();
                StartCoroutine(SacarPistola());
            }
        }

        // Same elapsed-versus-deadline display as the panel shows. After the deadline,
        // OnTriggerEnter2D ignores hits.
        if (MiConteoRegresivo)
        {
            TuTiempo += Time.deltaTime;
            TextTuTime.text = TuTiempo.ToString("n2") + "\n" + Tiempo.ToString("n2");

            if (TuTiempo >= Tiempo)
            {
                MiConteoRegresivo = false;
                TextTuTime.text = "over\n" + Tiempo.ToString("n2");
            }
        }
        else
        {
            // Requires Vivo, so a killer that has been hit no longer reports fouls. Setting the
            // shared Falta lets the other killer pick up the foul through the first branch of
            // Update.
            if (!Controlador_2.instancia.Falta && Controlador_2.instancia.SePuedeDisparar && Vivo)
            {
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
                {
                    Controlador_2.instancia.Falta = true;
                    SinFalta = false;
                    Controlador_2.instancia.SePuedeDisparar = false;
                    Esperando = true;
                    anim.SetBool("Esperar", true);

                    if (SaliPorDerecha)
                    {
                        GloboFalta.transform.localPosition = new Vector3((transform.localPosition.x * 100) - 130, GloboFalta.transform.localPosition.y, 0);
                    }
                    else
                    {
                        GloboFalta.transform.localPosition = new Vector3((transform.localPosition.x * 100) + 130, GloboFalta.transform.localPosition.y, 0);
                    }

                    GloboFalta.SetActive(true);
                    Controlador_2.instancia.DetenerSonidos();
                    miAudio.clip = sonidoFalta;
                    miAudio.Play();
                    // Called with false on a foul and with true when the killer shoots in
                    // Disparar.
                    Controlador_2.instancia.ActualizarVidasMuertos(false);
                    StartCoroutine(Irse());
                }
            }

            // MirillaEnPantalla alone triggers the same foul, with no input needed.
            if (!Controlador_2.instancia.Falta && Controlador_2.instancia.SePuedeDisparar && Vivo && Controlador_2.instancia.MirillaEnPantalla)
            {
                Controlador_2.instancia.Falta = true;
                SinFalta = false;
                Controlador_2.instancia.SePuedeDisparar = false;
                Esperando = true;
                anim.SetBool("Esperar", true);

                if (SaliPorDerecha)
                {
                    GloboFalta.transform.localPosition = new Vector3((transform.localPosition.x * 100) - 130, GloboFalta.transform.localPosition.y, 0);
                }
                else
                {
                    GloboFalta.transform.localPosition = new Vector3((transform.localPosition.x * 100) + 130, GloboFalta.transform.localPosition.y, 0);
                }

                GloboFalta.SetActive(true);
                Controlador_2.instancia.DetenerSonidos();
                miAudio.clip = sonidoFalta;
                miAudio.Play();
                Controlador_2.instancia.ActualizarVidasMuertos(false);
                StartCoroutine(Irse());
            }
        }

        // Walks off toward x = 11 or x = -11, then lowers AsesinosActivos and destroys itself.
        if (IrseYa)
        {
            float distancia_a_recorrer = Vector2.Distance(transform.localPosition, destino);
            if (distancia_a_recorrer > 0.1f)
            {
                float step = Velocidad * Time.deltaTime; // calculate distance to move
                transform.position = Vector2.MoveTowards(transform.position, destino, step);
            }
            else
            {
                Controlador_2.instancia.AsesinosActivos--;
                Destroy(gameObject);
            }
        }

        // Removes the killer immediately in any state, without changing AsesinosActivos.
        if (Controlador_2.instancia.Destruir)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Both instances wait the same controller value. Each then starts only its own countdown, and
    /// only if no foul has occurred.
    /// </summary>
    IEnumerator SacarPistola()
    {
        yield return new WaitForSeconds(Controlador_2.instancia.SacarPistolaEn);
        if (!Controlador_2.instancia.Falta)
        {
            MiConteoRegresivo = true;
            Globo.SetActive(true);
            Globo.GetComponentInChildren<Text>().text = "fire !";
            Controlador_2.instancia.PlaySonidoFuego();
            anim.SetBool("Listo", true);
            StartCoroutine(Disparar());
        }
    }

    /// <summary>
    /// Shoots if not hit within Tiempo. This path blocks further shots but leaves Falta clear, so
    /// the other killer's countdown carries on.
    /// </summary>
    IEnumerator Disparar()
    {
        yield return new WaitForSeconds(Tiempo);
        if (Vivo)
        {
            PanelRojo.SetActive(true);
            Controlador_2.instancia.SePuedeDisparar = false;
            Globo.GetComponentInChildren<Text>().text = "you lost !";
            anim.SetBool("Fuego", true);
            Instantiate(Disparo, Pistola);
            miAudio.Play();
            Controlador_2.instancia.ActualizarVidasMuertos(true);
            StartCoroutine(Irse());
        }
    }

    /// <summary>
    /// After three seconds it hides this side's balloons, flips him outward and sets the off-screen
    /// target before IrseYa starts the walk.
    /// </summary>
    IEnumerator Irse()
    {
        yield return new WaitForSeconds(3);
        Globo.SetActive(false);
        GloboFalta.SetActive(false);
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        anim.SetBool("Irse", true);
        if (SaliPorDerecha)
        {
            destino = new Vector2(11, -3.1f);
        }
        else
        {
            destino = new Vector2(-11, -3.1f);
        }
        IrseYa = true;
    }

    /// <summary>
    /// A hit counts only during this killer's countdown. It stores the player's reaction time and
    /// marks this side dead in the controller.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (MiConteoRegresivo)
        {
            MiConteoRegresivo = false;
            Vivo = false;

            if (SaliPorDerecha)
            {
                Controlador_2.instancia.TuTiempoDerecho = TuTiempo;
                Controlador_2.instancia.AsesinoDerechoVivo = false;
            }
            else
            {
                Controlador_2.instancia.TuTiempoIzquierdo = TuTiempo;
                Controlador_2.instancia.AsesinoIzquiedoVivo = false;
            }

            anim.SetBool("Muere", true);
            Globo.SetActive(false);

            if (CaeAlPiso)
            {
                Rigidbody2D rb2d = GetComponent<Rigidbody2D>();
                rb2d.AddForce(Vector2.up * 6, ForceMode2D.Impulse);
            }

            miAudio.clip = sonidoCayendo;
            miAudio.Play();
            StartCoroutine(CayoAlPiso(CaeAlPiso));
        }
    }

    /// <summary>
    /// After one second it lowers AsesinosActivos. For falling killers it then plays the landing
    /// clip on this killer's AudioSource, replacing the falling sound.
    /// </summary>
    IEnumerator CayoAlPiso(bool DeLosQueCaen)
    {
        yield return new WaitForSeconds(1);
        Controlador_2.instancia.AsesinosActivos--;
        if (DeLosQueCaen)
        {
            miAudio.clip = sonidoCayoAlPiso;
            miAudio.Play();
        }
    }
}
