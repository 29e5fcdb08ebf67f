/*
 * Runs the assassin mode. After the opening music ends, it spawns assassins in waves at five fixed
 * points and opens the window at each spawn point. Each wave also lowers TiempoAsesinoDispara.
 * Other scripts reach it through the static instancia to close windows, add score and report a hit
 * on the player. A hit takes a life through PlaySonidoMusicaFunebre, which either restarts the
 * waves with a slower firing time or, at zero lives, plays the game over sequence and loads the
 * menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class Controlador_3 : MonoBehaviour
{
    //Para controlar el vector de salida y asi variar la posicion en cual aparece un asesino
    //En MirillaAsesinos el Script se le asigna la siguiente pos.
    //                                                  0    1     2    3    4        W = Wins
    Vector3[] puntosSalida    = new Vector3[5];
   
    public  static Controlador_3 instancia;
    private AudioSource          miAudio, miAudio2;

    public  GameObject TextGameOver;
    public  Text       TextScore, TextWins;
    /// <summary>
    /// L holds the lives and starts at 3; W counts every assassin spawned and is shown above L in
    /// TextWins.
    /// </summary>
    private int        L=3, W, CantidadAsesinos;
    public  bool       Vivo = true, SePuedeDisparar;
    public  int        Puntos, AsesinosActivos, UltimaPos;
    /// <summary>
    /// Seconds an assassin waits before firing. Each wave subtracts 0.1 while it is above 0.5, and
    /// each lost life adds 0.5 back, capped at 2.
    /// </summary>
    public  float      TiempoAsesinoDispara = 2f;

    public  GameObject[] Asesinos, Ventanas, VentanasAbiertas;
    public AudioClip sonidoAparece, sonidoMusicaFunebre, sonidoGameOver;

    public void Awake()
    {
        instancia = this;
        // Needs at least two AudioSource components: the coroutines wait on the first, which plays
        // music and effects, and the second plays PlaySonidoCayoAlPido.
        AudioSource[] miSource = GetComponents<AudioSource>();
        miAudio  = miSource[0];
        miAudio2 = miSource[1];

        puntosSalida[0] = new Vector3(0f, -4.15f, 0f);
        puntosSalida[1] = new Vector3(-4.1f, 0f, 0f);
        puntosSalida[2] = new Vector3(4.1f, 0f, 0f);
        puntosSalida[3] = new Vector3(-4.48f, -4.15f, 0f);
        puntosSalida[4] = new Vector3(4.48f, -4.15f, 0f);
    }

    public void Start()
    {
        //Espera a que termine la canción antes de empezar
        StartCoroutine(IniciarJuego());
    }

    IEnumerator IniciarJuego()
    {
        while (miAudio.isPlaying == true)
        {
            yield return null;
        }
        CantidadAsesinos = 0;
        Vivo = true;
        SePuedeDisparar = true;
        StartCoroutine(NuevaOla());
    }

    IEnumerator NuevaOla()
    {
        yield return new WaitForSeconds(0.1f);
        float Pausa = 0f;
        // Polls every frame; a new wave starts only when AsesinosActivos is back at zero.
        while (Vivo == true)
        {
            yield return null;
            if (AsesinosActivos == 0)
            {
                // Pausa is 0 on the first wave; after that, the last line of every loop pass sets it
                // to a fresh pause of 1 to 2 seconds.
                yield return new WaitForSeconds(Pausa);
                AsesinosActivos++;
                W++;
                CantidadAsesinos++;
                //Sonido Aparecen
                miAudio.clip = sonidoAparece;
                miAudio.Play();
                //Siempre al principio sera igual a cero
                int No = 0;
                int Punto = 0;
                // The very first assassin always uses prefab 0 at point 0. Integer Random.Range
                // excludes 5, so later picks run from 0 to 4, and Asesinos, Ventanas and
                // VentanasAbiertas need five entries.
                if (CantidadAsesinos > 1)
                {
                    No    = Random.Range(0, 5);
                    Punto = Random.Range(0, 5); 
                }
                UltimaPos = Punto;
                Instantiate(Asesinos[No], puntosSalida[Punto], Quaternion.identity);
                AbrirVentana(Punto);
                ActualizarVidasMuertos();
                // From the second wave on, a second assassin follows after 0 to 2 seconds, unless
                // the player died in the meantime.
                if (CantidadAsesinos > 1)
                {
                    Pausa = Random.Range(0f, 2f);
                    yield return new WaitForSeconds(Pausa);
                    if (Vivo == true)
                    {
                        AsesinosActivos++;
                        W++;
                        CantidadAsesinos++;
                        //Sonido Aparecen
                        miAudio.clip = sonidoAparece;
                        miAudio.Play();
                        int No2 = Random.Range(0, 5);
                        // Rerolls until both the prefab and the point differ from the first
                        // assassin's, so the two never share a window.
                        while (No2 == No)
                        {
                            No2 = Random.Range(0, 5);
                        }
                        int Punto2 = Random.Range(0, 5);
                        while (Punto2 == Punto)
                        {
                            Punto2 = Random.Range(0, 5);
                        }
                        UltimaPos = Punto2;
                        Instantiate(Asesinos[No2], puntosSalida[Punto2], Quaternion.identity);
                        AbrirVentana(Punto2);
                        ActualizarVidasMuertos();
                    }
                }
                //Reduces cada vez más el tiempo que tarda un asesino en dispara
                if (TiempoAsesinoDispara > 0.5f)
                {
                    TiempoAsesinoDispara -= 0.1f;
                }
            }
            Pausa = Random.Range(1f, 2f);
        }
    }

    void AbrirVentana(int Id)
    {
        Ventanas[Id].SetActive(false);
        VentanasAbiertas[Id].SetActive(true);
    }

    public void CerraVentana(int Id)
    {
        Ventanas[Id].SetActive(true);
        VentanasAbiertas[Id].SetActive(false);
    }

    public void ActualizarScore(int Cantidad)
    {
        //  Ir agregando 7 ceros y cortando segun la longitud del texto, cortando por los ceros a la izquierda
        Puntos += Cantidad;
        // Left pads the score to seven digits: 150 gives "0000000150", and Substring(10 - 7)
        // leaves "0000150".
        string Hueco = "0000000" + Puntos;
        TextScore.text = Hueco.Substring(Hueco.Length - 7);
    }
    public void ActualizarVidasMuertos()
    {
        TextWins.text = W + "\n" + L;
    }

    public void PlaySonidoCayoAlPido()
    {
        miAudio2.Play();
    }

    public void PlaySonidoMusicaFunebre()
    {
        //Quita una vida
        L--;

        miAudio.clip = sonidoMusicaFunebre;
        miAudio.Play();
        ActualizarVidasMuertos();
        // At zero lives the game ends; otherwise the wave loop starts again through IniciarJuego,
        // which waits for the funeral music.
        if (L == 0)
        {
            StartCoroutine(ReiniciarJuego());
        }
        else
        {
            // Eases the difficulty after a death: 0.8 becomes 1.3, and 1.8 would be capped to 2.
            TiempoAsesinoDispara += 0.5f;
            if (TiempoAsesinoDispara > 2f)
            {
                TiempoAsesinoDispara = 2f;
            }
            StartCoroutine(IniciarJuego());
        }
    }

    IEnumerator ReiniciarJuego()
    {
        // Lets the funeral music finish before game over is shown, since both sounds play on
        // miAudio.
        while (miAudio.isPlaying == true)
        {
            yield return null;
        }
        TextGameOver.SetActive(true);

        //Sonido GameOver
        miAudio.clip = sonidoGameOver;
        miAudio.Play();

        //Espera a que termine el sonido
        while (miAudio.isPlaying == true)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("introduccion_win");
    }
}
