// The rules that the jobs rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Ayuda;

public class Reglas
{
    [Fact]
    public void CadaTercerPistoleroEstrechaElTiempoHastaCuatroYSeisDecimas()
    {
        var modo1 = new List<(int, int)>();
        var modo2 = new List<(int, int)>();
        Cargar("main");
        // Each mode gets eighteen calls on a freshly loaded scene, so the bounds read here start
        // from that controller's values at load.
        for (int w = 1; w <= 18; w++)
        {
            Controlador.instancia.NuevoWildman();
            modo1.Add((Controlador.instancia.TiempoMinimoAsesinos, Controlador.instancia.TiempoMaximoAsesinos));
        }
        Cargar("main_2");
        for (int w = 1; w <= 18; w++)
        {
            Controlador_2.instancia.NuevoWildmans();
            modo2.Add((Controlador_2.instancia.TiempoMinimoAsesinos, Controlador_2.instancia.TiempoMaximoAsesinos));
        }
        // Prepend puts the first call's bounds ahead of every third one (indices 2, 5, ..., 17).
        // In mode 1 the lower bound goes 7, 6, 5, 4 and then stays. The upper bound drops by 2
        // from 16 to 6 and then stays. Mode 2 starts its lower bound one higher, at 8.
        Assert.Equal(new[] { (7, 16), (6, 14), (5, 12), (4, 10), (4, 8), (4, 6), (4, 6) }, modo1.Where((r, i) => i % 3 == 2).Prepend(modo1[0]));
        Assert.Equal(new[] { (8, 16), (7, 14), (6, 12), (5, 10), (4, 8), (4, 6), (4, 6) }, modo2.Where((r, i) => i % 3 == 2).Prepend(modo2[0]));
    }

    [Fact]
    public void Modo2PierdeUnaVidaPorRondaAunqueDisparenLosDos()
    {
        Cargar("main_2");
        // Both balloons read "you lost !" in the same round, yet TextWins reads "1\n2", the same
        // text that a single lost duel gives in mode 1.
        Hasta(() => Texto("TextGloboDerecho")?.text == "you lost !" && Texto("TextGloboIzquierdo")?.text == "you lost !");
        Assert.Equal("1\n2", Texto("TextWins").text);
    }

    [Fact]
    public void Modo3ElTiempoDeDisparoNoBajaDeMedioSegundoYSeAliviaAlMorir()
    {
        Cargar("main_3");
        Controlador_3.instancia.TiempoAsesinoDispara = 0.5f;
        Hasta("1 / 3");
        // Set to 0.5 before the first wave, it is still 0.5 once "1 / 3" shows, and it has doubled
        // to 1 by the time "1 / 2" shows.
        Assert.Equal(0.5f, Controlador_3.instancia.TiempoAsesinoDispara);
        Hasta("1 / 2");
        Assert.Equal(1f, Controlador_3.instancia.TiempoAsesinoDispara);
    }

    [Fact]
    public void Modo3ElSegundoAsesinoNuncaRepitePuntoNiFigura()
    {
        Cargar("main_3");
        // A shooting time of 100 keeps the killers from firing while the loop clears 30 waves by
        // destroying them itself.
        Controlador_3.instancia.TiempoAsesinoDispara = 100f;
        for (int ola = 1; ola <= 30; ola++)
        {
            // The first wave has one killer and each later wave has two. The frame after the
            // destruction lets the next wave appear.
            Hasta(() => Asesinos().Count == (ola == 1 ? 1 : 2));
            List<GameObject> asesinos = Asesinos();
            // Distinct names and distinct 2D positions mean the two killers of a wave never share
            // a figure or a spawn point.
            Assert.Equal(asesinos.Count, asesinos.Select(a => a.name).Distinct().Count());
            Assert.Equal(asesinos.Count, asesinos.Select(a => (Vector2)a.transform.position).Distinct().Count());
            asesinos.ForEach(a => Object.Destroy(a));
            Host.Frame();
        }
    }

    [Fact]
    public void ElPuntajeSeMuestraConSieteCifras()
    {
        Cargar("main");
        Controlador.instancia.ActualizarScore(150);
        Assert.Equal("0000150", Controlador.instancia.TextScore.text);
        Cargar("main_2");
        Controlador_2.instancia.ActualizarScore(150);
        Assert.Equal("0000150", Controlador_2.instancia.TextScore.text);
        Cargar("main_3");
        Controlador_3.instancia.ActualizarScore(150);
        Assert.Equal("0000150", Controlador_3.instancia.TextScore.text);
    }

    private static List<GameObject> Asesinos()
    {
        return Host.Objects.Where(o => o.GetComponent<Asesinos_3>() != null).ToList();
    }
}
