/*
 * Runs one killer in a duel round. He walks in to (0, -3.1) and waits a random one to four
 * seconds. He then starts the controller's shared countdown and shoots the player if not hit
 * within his randomly drawn deadline. Update moves him in, counts the player's elapsed time and
 * detects an early shot, which counts as a foul. A hit during the countdown kills him, and
 * ContarPuntos turns the unused time into bonus points before asking the controller for the next
 * killer. The foul and shot paths instead send him walking off screen through Irse and then
 * request the next killer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Asesinos : MonoBehaviour
{
    private Animator anim;
    private Vector2 destino;
    private AudioSource miAudio;
    public AudioClip sonidoFalta;
    public AudioClip sonidoCayendo;
    public AudioClip sonidoVictoria;
    public AudioClip sonidoPuntos;

    /// <summary>
    /// Set once the approach ends, so the walk-in branch runs only until arrival. A foul also sets
    /// it, which freezes him where he stands.
    /// </summary>
    private bool Esperando;

    /// <summary>
    /// Tiempo is this killer's draw deadline in seconds. TuTiempo is the player's time since "fire
    /// !", counted up in Update and topped up to Tiempo in ContarPuntos.
    /// </summary>
    private float Tiempo;
    private float TuTiempo;

    /// <summary>
    /// Reward in points, added to the time bonus when the player wins.
    /// </summary>
    private int Recompeza;

    private float Velocidad = 2.5f;
    /// <summary>
    /// Set last in Irse so that Update walks him toward the off-screen destino.
    /// </summary>
    private bool IrseYa;

    public Text TextTuTime;

    /// <summary>
    /// Cleared by a hit, which stops Disparar from shooting when its wait ends.
    /// </summary>
    private bool Vivo = true;
    /// <summary>
    /// Set by a foul. It blocks a second foul and stops SacarPistola from starting the countdown.
    /// </summary>
    private bool Falta = false;

    private GameObject Globo;
    private GameObject GloboYouWon;
    private GameObject GloboFalta;
    private GameObject PanelRojo;

    public Transform Pistola;
    public GameObject Disparo;

    /// <summary>
    /// When true, a hit adds an upward impulse and the landing sound plays a second later.
    /// </summary>
    public bool CaeAlPiso;

    public void Awake()
    {
        // Picks the foul balloon and time panel on the side given by the controller's
        // SalirPorDerecha, so Controlador.instancia must already be set.
        anim = GetComponent<Animator>();
        miAudio = GetComponent<AudioSource>();
        Globo = Controlador.instancia.Globo;
        GloboYouWon = Controlador.instancia.GloboYouWon;
        PanelRojo = Controlador.instancia.PanelRojo;

        if (Controlador.instancia.SalirPorDerecha)
        {
            GloboFalta = Controlador.instancia.GloboFaltaDerecha;
            TextTuTime = Controlador.instancia.PanelTimeDerecho.GetComponentInChildren<Text>();
        }
        else
        {
            GloboFalta = Controlador.instancia.GloboFaltaIzquierda;
            TextTuTime = Controlador.instancia.PanelTimeIzquierdo.GetComponentInChildren<Text>();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // A killer entering from the left is mirrored so he faces the other way. Irse flips him
        // again before he leaves.
        if (!Controlador.instancia.SalirPorDerecha)
        {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }

        destino = new Vector2(0, -3.1f);
        // The integer overload of Random.Range excludes the maximum, so Num runs up to
        // TiempoMaximoAsesinos - 1 tenths. For example, Num 7 gives a 0.7 s deadline.
        int Num = Random.Range(Controlador.instancia.TiempoMinimoAsesinos, Controlador.instancia.TiempoMaximoAsesinos);
        Tiempo = (float)Num / 10;
        Controlador.instancia.ActualizarHud(Tiempo);

        // Truncating after multiplying by 10 keeps one decimal, so the reward is a multiple of 100
        // from 2000 to 4000. For example, 2.37 becomes 23 and then 2300.
        Recompeza = (int)(Random.Range(2f, 4f) * 10) * 100;
        Controlador.instancia.ActualizarRecompenza(Recompeza);
    }

    // Update is called once per frame
    void Update()
    {
        // Approach: he moves until within 0.1 of destino, then snaps exactly there, switches to
        // the waiting animation and starts the draw delay.
        if (!Esperando)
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
                transform.position = new Vector3(0, -3.1f, 0);
                Controlador.instancia.PlaySonidoEsperando();
                StartCoroutine(SacarPistola());
            }
        }

        // The panel shows elapsed time over the deadline. Reaching the deadline ends the
        // countdown, after which OnTriggerEnter2D ignores hits.
        if (Controlador.instancia.ConteoRegresivo)
        {
            TuTiempo += Time.deltaTime;
            TextTuTime.text = TuTiempo.ToString("n2") + "\n" + Tiempo.ToString("n2");

            if (TuTiempo >= Tiempo)
            {
                Controlador.instancia.ConteoRegresivo = false;
                TextTuTime.text = "over\n" + Tiempo.ToString("n2");
            }
        }
        else
        {
            // Outside the countdown, Space or a left click counts as a foul only while
            // SePuedeDisparar is true. Setting Falta and clearing SePuedeDisparar keeps it from
            // firing twice. He leaves three seconds later.
            if (!Falta && Controlador.instancia.SePuedeDisparar)
            {
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
                {
                    Falta = true;
                    Controlador.instancia.SePuedeDisparar = false;
                    Esperando = true;
                    anim.SetBool("Esperar", true);

                    if (Controlador.instancia.SalirPorDerecha)
                    {
                        // Balloon x is his local x times 100, shifted 130 left for a right-side
                        // entry and 130 right otherwise. For example, at x = 0 it lands at -130.
                        GloboFalta.transform.localPosition = new Vector3((transform.localPosition.x * 100) - 130, GloboFalta.transform.localPosition.y, 0);
                    }
                    else
                    {
                        GloboFalta.transform.localPosition = new Vector3((transform.localPosition.x * 100) + 130, GloboFalta.transform.localPosition.y, 0);
                    }

                    GloboFalta.SetActive(true);
                    Controlador.instancia.DetenerSonidos();
                    miAudio.clip = sonidoFalta;
                    miAudio.Play();
                    Controlador.instancia.L--;
                    Controlador.instancia.ActualizarVidasMuertos();
                    StartCoroutine(Irse());
                }
            }

            // Same foul handling, but MirillaEnPantalla alone triggers it, with no key or click
            // needed.
            if (!Falta && Controlador.instancia.SePuedeDisparar && Controlador.instancia.MirillaEnPantalla)
            {
                Falta = true;
                Controlador.instancia.SePuedeDisparar = false;
                Esperando = true;
                anim.SetBool("Esperar", true);

                if (Controlador.instancia.SalirPorDerecha)
                {
                    GloboFalta.transform.localPosition = new Vector3((transform.localPosition.x * 100) - 130, GloboFalta.transform.localPosition.y, 0);
                }
                else
                {
                    GloboFalta.transform.localPosition = new Vector3((transform.localPosition.x * 100) + 130, GloboFalta.transform.localPosition.y, 0);
                }

                GloboFalta.SetActive(true);
                Controlador.instancia.DetenerSonidos();
                miAudio.clip = sonidoFalta;
                miAudio.Play();
                Controlador.instancia.L--;
                Controlador.instancia.ActualizarVidasMuertos();
                StartCoroutine(Irse());
            }
        }

        // Exit reuses the approach movement toward the x = 11 or x = -11 destino set by Irse. On
        // arrival he asks for the next killer and destroys himself.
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
                Controlador.instancia.NuevoWildman();
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Waits one to four seconds. Unless a foul happened meanwhile, it starts the shared countdown,
    /// shows "fire !" and starts the deadline timer.
    /// </summary>
    IEnumerator SacarPistola()
    {
        float SacarPistolaEn = Random.Range(1f, 4f);
        yield return new WaitForSeconds(SacarPistolaEn);
        if (!Falta)
        {
            Controlador.instancia.ConteoRegresivo = true;
            Globo.SetActive(true);
            Globo.GetComponentInChildren<Text>().text = "fire !";
            Controlador.instancia.PlaySonidoFuego();
            anim.SetBool("Listo", true);
            StartCoroutine(Disparar());
        }
    }

    /// <summary>
    /// If he is still alive after Tiempo seconds he shoots. The red panel shows, further shots are
    /// blocked, the shot prefab spawns under Pistola and he leaves.
    /// </summary>
    IEnumerator Disparar()
    {
        yield return new WaitForSeconds(Tiempo);
        if (Vivo)
        {
            PanelRojo.SetActive(true);
            Controlador.instancia.SePuedeDisparar = false;
            Controlador.instancia.L--;
            Globo.GetComponentInChildren<Text>().text = "you lost !";
            anim.SetBool("Fuego", true);
            Instantiate(Disparo, Pistola);
            miAudio.Play();
            Controlador.instancia.ActualizarVidasMuertos();
            Controlador.instancia.PlaySonidoMusicaFunebre();
            StartCoroutine(Irse());
        }
    }

    /// <summary>
    /// After three seconds it hides both balloons, flips him to face outward and sets the
    /// off-screen destino on his entry side.
    /// </summary>
    IEnumerator Irse()
    {
        yield return new WaitForSeconds(3);
        Globo.SetActive(false);
        GloboFalta.SetActive(false);
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        anim.SetBool("Irse", true);
        if (Controlador.instancia.SalirPorDerecha)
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
    /// A hit counts only during the countdown, so hits before "fire !" or after the deadline do
    /// nothing. Ending the countdown and clearing Vivo stop Disparar from shooting back.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (Controlador.instancia.ConteoRegresivo)
        {
            Controlador.instancia.ConteoRegresivo = false;
            Vivo = false;
            Controlador.instancia.SePuedeDisparar = false;
            anim.SetBool("Muere", true);
            Globo.SetActive(false);

            if (CaeAlPiso)
            {
                Rigidbody2D rb2d = GetComponent<Rigidbody2D>();
                rb2d.AddForce(Vector2.up * 6, ForceMode2D.Impulse);
            }

            miAudio.clip = sonidoCayendo;
            miAudio.Play();

            GloboYouWon.SetActive(true);
            GloboYouWon.GetComponentInChildren<Text>().text = "you won !";
            StartCoroutine(CayoAlPiso(CaeAlPiso));
            StartCoroutine(ContarPuntos());
        }
    }

    /// <summary>
    /// Plays the landing sound one second after the hit, only for killers that fall.
    /// </summary>
    IEnumerator CayoAlPiso(bool DeLosQueCaen)
    {
        yield return new WaitForSeconds(1);
        if (DeLosQueCaen)
        {
            Controlador.instancia.PlaySonidoCayoAlPido();
        }
    }

    /// <summary>
    /// Waits for the falling clip and then the victory clip to finish before converting unused time
    /// into bonus.
    /// </summary>
    IEnumerator ContarPuntos()
    {
        while (miAudio.isPlaying) { yield return null; }

        miAudio.clip = sonidoVictoria;
        miAudio.Play();

        while (miAudio.isPlaying) { yield return null; }

        int Bonus = 0;
        miAudio.clip = sonidoPuntos;
        // Example: TuTiempo 0.43 and Tiempo 0.8. The loop steps to 0.53, 0.63 and 0.73 for 3000,
        // then stops because 0.73 is not below 0.7. The final step below sets 0.8 and brings the
        // bonus to 4000.
        TuTiempo = Mathf.Round(TuTiempo * 100f) / 100f;
        while (TuTiempo < Tiempo - 0.1f)
        {
            TuTiempo += 0.1f;
            Bonus += 1000;
            GloboYouWon.GetComponentInChildren<Text>().text = "bonus " + Bonus.ToString();
            TextTuTime.text = TuTiempo.ToString("n2") + "\n" + Tiempo.ToString("n2");
            miAudio.Play();
            yield return new WaitForSeconds(0.1f);
        }

        // Tops up the last partial step so the display ends on Tiempo. Every step adds 1000
        // whatever its size.
        if (TuTiempo < Tiempo)
        {
            TuTiempo = Tiempo;
            Bonus += 1000;
            GloboYouWon.GetComponentInChildren<Text>().text = "bonus " + Bonus.ToString();
            TextTuTime.text = TuTiempo.ToString("n2") + "\n" + Tiempo.ToString("n2");
            miAudio.Play();
        }

        while (miAudio.isPlaying) { yield return null; }

        // Adds reward plus bonus to the score, then plays the points clip once more before the
        // balloon hides.
        Controlador.instancia.ActualizarScore(Recompeza + Bonus);
        miAudio.Play();

        while (miAudio.isPlaying) { yield return null; }

        GloboYouWon.SetActive(false);
        // Destroy takes effect at the end of the frame, so NuevoWildman on the next line still
        // runs.
        Destroy(gameObject);
        Controlador.instancia.NuevoWildman();
    }
}
