// What the tests do as a player: load a scene of the example, wait for the screen, aim and shoot.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Ayuda
{
    public static void Cargar(string escena)
    {
        Escenas.Registrar();
        UnityEngine.Random.InitState(7);
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 0);
        Host.Load(escena);
    }

    /// <summary>The active object of that name, or null.</summary>
    public static GameObject Objeto(string nombre)
    {
        return Host.Objects.FirstOrDefault(o => o.name == nombre);
    }

    public static Text Texto(string nombre)
    {
        return Objeto(nombre)?.GetComponent<Text>();
    }

    public static int Numero(string nombre)
    {
        return int.Parse(new string(Texto(nombre).text.Where(char.IsDigit).ToArray()));
    }

    public static void Hasta(string texto)
    {
        Assert.True(Juego.Hasta(() => Juego.Muestra(texto)), texto + " never showed");
    }

    public static void Hasta(Func<bool> condicion)
    {
        Assert.True(Juego.Hasta(condicion));
    }

    /// <summary>Holds both axes for that many frames, then lets go.</summary>
    public static void Apuntar(float horizontal, float vertical, int cuadros)
    {
        Host.SetAxis("Horizontal", horizontal);
        Host.SetAxis("Vertical", vertical);
        for (int i = 0; i < cuadros; i++)
        {
            Host.Frame();
        }
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 0);
    }

    /// <summary>A left click, and the frame in which the crosshair's collider meets what it covers.</summary>
    public static void Disparar()
    {
        Host.Press(KeyCode.Mouse0);
        Host.Frame();
        Host.Frame();
    }

    /// <summary>Runs until the score changes and returns the last bonus shown before.</summary>
    public static int BonusHastaPuntaje()
    {
        string antes = Texto("TextScore").text;
        int bonus = 0;
        Hasta(() =>
        {
            bonus = Juego.Muestra("bonus ") ? Numero("TextGloboYouWon") : bonus;
            return Texto("TextScore").text != antes;
        });
        return bonus;
    }
}
