// The start: loads introduccion_win, as Unity loads the first scene, then plays the player's commands
// from standard input, one a line, and prints what the screen shows after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Escenas.Registrar();
        Host.Load("introduccion_win");
        Mostrar();
        string linea;
        while ((linea = Console.ReadLine()) != null)
        {
            string orden = linea.Split('#')[0].Trim();
            if (orden == "")
            {
                continue;
            }
            Console.WriteLine("> " + orden);
            string[] partes = orden.Split(' ', 2);
            string resto = partes.Length > 1 ? partes[1] : "";
            try
            {
                Ejecutar(partes[0], resto);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("cannot read: " + orden);
            }
            Mostrar();
        }
    }

    private static void Ejecutar(string orden, string resto)
    {
        switch (orden)
        {
            case "wait":
                Host.Run(Numero(resto));
                break;
            case "until":
                if (!Juego.Hasta(() => Juego.Muestra(resto)))
                {
                    Console.WriteLine($"'{resto}' never showed");
                }
                break;
            case "click":
                if (!Juego.Pulsar(int.Parse(resto)))
                {
                    Console.WriteLine("no such button on the screen");
                }
                break;
            case "press":
                Host.Press(Enum.Parse<KeyCode>(resto));
                Host.Frame();
                break;
            case "axis":
                string[] eje = resto.Split(' ');
                Host.SetAxis(eje[0], Numero(eje[1]));
                break;
            default:
                Console.WriteLine("commands: wait S, until TEXT, click N, press KEY, axis NAME V");
                break;
        }
    }

    private static float Numero(string texto)
    {
        return float.Parse(texto, CultureInfo.InvariantCulture);
    }

    /// <summary>The scene and the time, each active Text, each switched object by name, and where the
    /// crosshair, the gunmen, the clouds and the hats are.</summary>
    private static void Mostrar()
    {
        Console.WriteLine(FormattableString.Invariant($"[{Host.Scene} {Time.time:0.00}s]"));
        foreach (GameObject o in Host.Objects)
        {
            Text texto = o.GetComponent<Text>();
            Vector3 p = o.transform.position;
            if (texto != null)
            {
                Console.WriteLine($"  {o.name}: {Juego.Linea(texto)}" + (texto.color.Equals(Color.red) ? " (red)" : ""));
            }
            else if (Escenas.Interruptores.Contains(o.name))
            {
                Console.WriteLine("  " + o.name);
            }
            else if (o.GetComponent<Rigidbody2D>() != null || o.GetComponent<CircleCollider2D>() != null)
            {
                Console.WriteLine(FormattableString.Invariant($"  {o.name} {p.x:0.00},{p.y:0.00}"));
            }
        }
    }
}

/// <summary>What a player does and sees, for the start and the tests.</summary>
public static class Juego
{
    public static string Linea(Text texto)
    {
        return texto.text.Replace("\n", " / ");
    }

    public static bool Muestra(string texto)
    {
        return Host.Objects.Any(o => o.GetComponent<Text>() != null && Linea(o.GetComponent<Text>()).Contains(texto));
    }

    /// <summary>Runs frames until the condition holds, for at most the given game time.</summary>
    public static bool Hasta(Func<bool> condicion, float segundos = 120f)
    {
        float fin = Time.time + segundos;
        while (!condicion())
        {
            if (Time.time >= fin)
            {
                return false;
            }
            Host.Frame();
        }
        return true;
    }

    /// <summary>Clicks mode button 1, 2 or 3 of the menu when it shows, as the scene's button does.</summary>
    public static bool Pulsar(int boton)
    {
        Introduccion_win intro = Host.Objects.Select(o => o.GetComponent<Introduccion_win>()).FirstOrDefault(i => i != null);
        if (intro == null || !intro.Menu.activeInHierarchy || boton < 1 || boton > 3)
        {
            return false;
        }
        intro.BotonGameMode(boton);
        Host.Frame();
        return true;
    }
}
