// The host's part: the four scenes that the scripts load, built in code as the editor's scenes would
// hold them, with blank placeholders for art (no sprites, silent clips). Objects take the names of
// the fields that point at them, and each script's public fields are linked by those names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Escenas
{
    /// <summary>Names of the objects that the scripts switch on and off, shown while active.</summary>
    public static readonly HashSet<string> Interruptores = new HashSet<string>();
    private static readonly Dictionary<string, GameObject> escena = new Dictionary<string, GameObject>();
    private static readonly Dictionary<string, float> duraciones = new Dictionary<string, float>
    {
        { "musicaSplash", 2f }, { "musicaInicio", 3f }, { "sonidoMusicaFunebre", 3f }, { "sonidoGameOver", 2f }, { "sonidoPuntos", 0.1f }
    };

    public static void Registrar()
    {
        Registrar("introduccion_win", Introduccion);
        Registrar("main", () => Duelo<Controlador, Asesinos, Mirilla>("Globo"));
        Registrar("main_2", () => Duelo<Controlador_2, Asesinos_2, Mirilla_2>("GloboDerecho", "GloboIzquierdo"));
        Registrar("main_3", Ventanas);
    }

    private static void Registrar(string nombre, Action construir)
    {
        Host.Register(nombre, () =>
        {
            escena.Clear();
            construir();
        });
    }

    private static void Introduccion()
    {
        GameObject intro = Objeto("Introduccion_win");
        Sonido(intro, "musicaSplash", true);
        Interruptor("ImagenSplash", true, intro);
        GameObject menu = Interruptor("Menu", false, intro);
        Texto("Boton1", "1 gunman", menu);
        Texto("Boton2", "2 gunmen", menu);
        Texto("Boton3", "assassins", menu);
        Enlazar(intro.AddComponent<Introduccion_win>());
        Objeto("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>Modes 1 and 2: the panels and balloons, five gunman prefabs, the crosshair, a cloud.</summary>
    private static void Duelo<TControlador, TAsesino, TMirilla>(params string[] globos)
        where TControlador : MonoBehaviour where TAsesino : MonoBehaviour where TMirilla : MonoBehaviour
    {
        GameObject controlador = Objeto("Controlador");
        Sonido(controlador, "musicaInicio", true);
        Interruptor("PanelCentral");
        GameObject score = Interruptor("PanelScore");
        Texto("TextScore", "0000000", score);
        Texto("TextWins", "0\n3", score);
        foreach (string lado in new[] { "Derecho", "Izquierdo" })
        {
            Texto("TextTuTime" + lado, "", Interruptor("PanelTime" + lado));
        }
        foreach (string lado in new[] { "Derecha", "Izquierda" })
        {
            Texto("TextRecompenza" + lado, "", Interruptor("Recompenza" + lado));
        }
        foreach (string globo in globos.Append("GloboYouWon"))
        {
            Texto("Text" + globo, "", Interruptor(globo));
        }
        Interruptor("GloboFaltaDerecha");
        Interruptor("GloboFaltaIzquierda");
        Texto("TextGameOver", "game over").gameObject.SetActive(false);
        Interruptor("PanelGuardaArma");
        Interruptor("PanelRojo");
        Pistoleros<TAsesino>(2.5f, true);
        Enlazar(controlador.AddComponent<TControlador>());
        Mirilla<TMirilla>(-9f);
        Rigidbody2D nube = Objeto("Cielo", null, 0, 4).AddComponent<Rigidbody2D>();
        nube.bodyType = RigidbodyType2D.Kinematic;
        nube.gameObject.AddComponent<Cielo>();
    }

    /// <summary>Mode 3: the windows, five assassin prefabs, the crosshair with its clip.</summary>
    private static void Ventanas()
    {
        GameObject controlador = Objeto("Controlador");
        Sonido(controlador, "musicaInicio", true);
        Sonido(controlador, "sonidoCayoAlPiso");
        for (int i = 0; i < 5; i++)
        {
            Interruptor("Ventanas" + i, true);
            Interruptor("VentanasAbiertas" + i);
        }
        Texto("TextScore", "0000000");
        Texto("TextWins", "0\n3");
        Texto("TextGameOver", "game over").gameObject.SetActive(false);
        Pistoleros<Asesinos_3>(1.5f, false);
        Enlazar(controlador.AddComponent<Controlador_3>());
        Texto("BalasText", "++++++++++");
        Texto("BalasTextTexto", "balas");
        GameObject mirilla = Mirilla<Mirilla_3>(0f);
        Sonido(mirilla, "sonidoRecarga");
    }

    /// <summary>Five prefabs kept under an inactive holder. Those that fall (every assassin, two of the
    /// gunmen) get a dynamic body to which the death animation gives gravity, the others a kinematic
    /// one; each gunman has a hat, launched diagonally off those that fall.</summary>
    private static void Pistoleros<T>(float radio, bool duelo) where T : MonoBehaviour
    {
        GameObject prefabs = Objeto("Prefabs");
        prefabs.SetActive(false);
        Objeto("Disparo", prefabs);
        for (int i = 0; i < 5; i++)
        {
            bool cae = !duelo || i == 2 || i == 4;
            GameObject asesino = Objeto("Asesinos" + i, prefabs);
            asesino.AddComponent<Animator>();
            Sonido(asesino, "sonidoDisparo");
            Rigidbody2D cuerpo = asesino.AddComponent<Rigidbody2D>();
            cuerpo.bodyType = cae ? RigidbodyType2D.Dynamic : RigidbodyType2D.Kinematic;
            cuerpo.gravityScale = 0;
            asesino.AddComponent<CircleCollider2D>().radius = radio;
            asesino.AddComponent<AnimacionMuerte>();
            T script = asesino.AddComponent<T>();
            Enlazar(script);
            typeof(T).GetField("Pistola").SetValue(script, Objeto("Pistola", asesino, 0.5f, 0).transform);
            typeof(T).GetField("CaeAlPiso")?.SetValue(script, cae);
            if (duelo)
            {
                GameObject sombrero = Objeto("Sombrero", asesino, 0, 1.6f);
                sombrero.SetActive(false);
                sombrero.AddComponent<Rigidbody2D>();
                sombrero.AddComponent<Sombrero>().Diagonal = cae;
            }
        }
    }

    private static GameObject Mirilla<T>(float y) where T : MonoBehaviour
    {
        GameObject mirilla = Objeto("Mirilla", null, 0, y);
        CircleCollider2D punto = mirilla.AddComponent<CircleCollider2D>();
        punto.radius = 0.1f;
        punto.enabled = false;
        Sonido(mirilla, "sonidoDisparo");
        Enlazar(mirilla.AddComponent<T>());
        return mirilla;
    }

    private static GameObject Objeto(string nombre, GameObject padre = null, float x = 0, float y = 0)
    {
        var objeto = new GameObject(nombre);
        objeto.transform.parent = padre?.transform;
        objeto.transform.localPosition = new Vector3(x, y, 0);
        escena[nombre] = objeto;
        return objeto;
    }

    private static GameObject Interruptor(string nombre, bool activo = false, GameObject padre = null)
    {
        GameObject objeto = Objeto(nombre, padre);
        objeto.SetActive(activo);
        Interruptores.Add(nombre);
        return objeto;
    }

    private static Text Texto(string nombre, string texto, GameObject padre = null)
    {
        Text t = Objeto(nombre, padre).AddComponent<Text>();
        t.text = texto;
        return t;
    }

    private static void Sonido(GameObject objeto, string clip, bool alEmpezar = false)
    {
        AudioSource fuente = objeto.AddComponent<AudioSource>();
        fuente.clip = Clip(clip);
        fuente.playOnAwake = alEmpezar;
    }

    private static AudioClip Clip(string nombre)
    {
        float segundos = duraciones.TryGetValue(nombre, out float s) ? s : 1f;
        return AudioClip.Create(nombre, (int)(segundos * 44100), 1, 44100, false);
    }

    /// <summary>What the editor's inspector holds: each public GameObject, Text, clip or array of five
    /// GameObjects is pointed at the scene object, or clip, of its name.</summary>
    private static void Enlazar(MonoBehaviour script)
    {
        foreach (FieldInfo campo in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (campo.FieldType == typeof(AudioClip))
            {
                campo.SetValue(script, Clip(campo.Name));
            }
            else if (campo.FieldType == typeof(GameObject[]))
            {
                campo.SetValue(script, Enumerable.Range(0, 5).Select(i => escena[campo.Name + i]).ToArray());
            }
            else if (escena.TryGetValue(campo.Name, out GameObject objeto) && campo.FieldType == typeof(GameObject))
            {
                campo.SetValue(script, objeto);
            }
            else if (objeto != null && campo.FieldType == typeof(Text))
            {
                campo.SetValue(script, objeto.GetComponent<Text>());
            }
        }
    }
}

/// <summary>The death animation's part: once the Animator has Muere set, the hat shows and the body
/// takes gravity.</summary>
public class AnimacionMuerte : MonoBehaviour
{
    public void Update()
    {
        if (GetComponent<Animator>().GetBool("Muere") && GetComponent<Rigidbody2D>().gravityScale == 0)
        {
            GetComponent<Rigidbody2D>().gravityScale = 1;
            GetComponentInChildren<Sombrero>()?.gameObject.SetActive(true);
        }
    }
}
