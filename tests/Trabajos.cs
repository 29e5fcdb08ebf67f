// One test a job of the game, played through the example's scenes.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Ayuda;

public class Trabajos
{
    [Fact]
    public void ElSplashSuenaYLuegoElMenuSeleccionaSuPrimerBoton()
    {
        Cargar("introduccion_win");
        float inicio = Time.time;
        // One second in, the menu is not there yet. The wait that follows must end at least two
        // seconds after the load, with Boton1 already selected.
        Host.Run(1f);
        Assert.Null(Objeto("Menu"));
        Hasta(() => Objeto("Menu") != null);
        Assert.True(Time.time - inicio >= 2f);
        Assert.Same(Objeto("Boton1"), EventSystem.current.currentSelectedGameObject);
    }

    [Theory]
    [InlineData(1, "main")]
    [InlineData(2, "main_2")]
    [InlineData(3, "main_3")]
    public void CadaBotonCargaSuModo(int boton, string escena)
    {
        Cargar("introduccion_win");
        Hasta(() => Objeto("Menu") != null);
        // Pulsar must report success, and the scene is expected to have switched by the time it
        // returns, with no extra frames run.
        Assert.True(Juego.Pulsar(boton));
        Assert.Equal(escena, Host.Scene);
    }

    [Fact]
    public void Modo1UnDueloGanadoSumaRecompensaYBonus()
    {
        Cargar("main");
        Hasta("fire !");
        Assert.NotNull(Objeto("Asesinos0(Clone)"));
        // At "fire !" the right-hand time text begins with 0.00.
        Assert.StartsWith("0.00\n", Texto("TextTuTimeDerecho").text);
        int recompensa = Numero("TextRecompenzaDerecha");
        // Six frames of holding up bring the crosshair onto the killer before the click. The score
        // then equals the reward read earlier plus the last bonus shown; for example, 1500 + 1200
        // gives "0002700".
        Apuntar(0, 1, 6);
        Disparar();
        Hasta("you won !");
        int bonus = BonusHastaPuntaje();
        Assert.True(bonus >= 1000);
        Assert.Equal((recompensa + bonus).ToString("0000000"), Texto("TextScore").text);
        Apuntar(0, -1, 10);
        Hasta("2 / 3");
    }

    [Fact]
    public void Modo1SinAciertoPierdeUnaVidaYElSiguienteLlega()
    {
        Cargar("main");
        // With no input at all the duel is lost: a red panel, TextWins at "1\n2", and then the
        // next round's text.
        Hasta("you lost !");
        Assert.NotNull(Objeto("PanelRojo"));
        Assert.Equal("1\n2", Texto("TextWins").text);
        Hasta("2 / 2");
    }

    [Fact]
    public void Modo1DispararOLevantarLaMirillaAntesDelFuegoEsFalta()
    {
        Cargar("main");
        Hasta("1 / 3");
        // Space before "fire !" is a foul. Later, holding the crosshair up for ten frames right
        // after "2 / 2" is a second foul, which turns TextWins to "2\n1".
        Host.Press(KeyCode.Space);
        Host.Frame();
        Assert.NotNull(Objeto("GloboFaltaDerecha"));
        Assert.Equal("1\n2", Texto("TextWins").text);
        Hasta("2 / 2");
        Apuntar(0, 1, 10);
        Assert.Equal("2\n1", Texto("TextWins").text);
    }

    [Fact]
    public void Modo1SinVidasGameOverYVuelveAlMenu()
    {
        Cargar("main");
        // With L at 1 and no input, the game reaches TextGameOver, loads the game-over clip into
        // the controller's AudioSource and goes back to introduccion_win.
        Controlador.instancia.L = 1;
        Hasta(() => Objeto("TextGameOver") != null);
        Assert.Same(Controlador.instancia.sonidoGameOver, Controlador.instancia.GetComponent<AudioSource>().clip);
        Hasta(() => Host.Scene == "introduccion_win");
    }

    [Fact]
    public void Modo2AbatirALosDosSumaIzquierdaYLuegoDerecha()
    {
        Cargar("main_2");
        Hasta("fire !");
        int derecha = Numero("TextRecompenzaDerecha");
        int izquierda = Numero("TextRecompenzaIzquierda");
        // The right killer is hit with the crosshair held up and right, then the left one after
        // eight frames leftwards. The score adds the left reward and its bonus first, then the
        // right's.
        Apuntar(1, 1, 6);
        Disparar();
        Apuntar(-1, 0, 8);
        Disparar();
        Hasta("you won !");
        int puntos = izquierda + BonusHastaPuntaje();
        Assert.Equal(puntos.ToString("0000000"), Texto("TextScore").text);
        puntos += derecha + BonusHastaPuntaje();
        Assert.Equal(puntos.ToString("0000000"), Texto("TextScore").text);
    }

    [Fact]
    public void Modo2ElQueQuedaEnPieDisparaYCuestaUnaVida()
    {
        Cargar("main_2");
        Hasta("fire !");
        // Hitting only the right killer leaves the other one standing, and the duel still counts
        // as lost.
        Apuntar(1, 1, 6);
        Disparar();
        Hasta("you lost !");
        Assert.NotNull(Objeto("PanelRojo"));
        Assert.Equal("1\n2", Texto("TextWins").text);
        Apuntar(0, -1, 10);
        Hasta("2 / 2");
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Modo2UnaFaltaEchaALosDosYSinVidasGameOver(bool conTeclado)
    {
        Cargar("main_2");
        Controlador_2.instancia.L = 1;
        Hasta("1 / 1");
        // 3.2 s after "1 / 1" is still early enough for either kind of foul. The x scales are
        // saved so the check after 3.1 s can see each one's sign reversed.
        Host.Run(3.2f);
        Asesinos_2[] asesinos = Host.Objects.Select(o => o.GetComponent<Asesinos_2>()).Where(a => a != null).ToArray();
        float[] escalas = asesinos.Select(a => a.transform.localScale.x).ToArray();
        if (conTeclado)
        {
            Host.Press(KeyCode.Space);
            Host.Frame();
        }
        else
        {
            Apuntar(0, 1, 10);
        }
        Assert.NotNull(Objeto("GloboFaltaDerecha"));
        Assert.NotNull(Objeto("GloboFaltaIzquierda"));
        Assert.Equal("1\n0", Texto("TextWins").text);
        Host.Run(3.1f);
        Assert.Equal(escalas.Select(x => -x), asesinos.Select(a => a.transform.localScale.x));
        Hasta(() => Objeto("TextGameOver") != null);
        Hasta(() => Host.Scene == "introduccion_win");
    }

    [Fact]
    public void Modo3LaPrimeraOlaAbreLaVentanaCero()
    {
        Cargar("main_3");
        Hasta("1 / 3");
        // The first wave's killer stands at (0, -4.15), window 0 shows open, and the shooting time
        // starts at 1.9 to three decimals.
        Assert.Equal(new Vector2(0, -4.15f), (Vector2)Objeto("Asesinos0(Clone)").transform.position);
        Assert.NotNull(Objeto("VentanasAbiertas0"));
        Assert.Null(Objeto("Ventanas0"));
        Assert.Equal(1.9f, Controlador_3.instancia.TiempoAsesinoDispara, 3);
    }

    [Fact]
    public void Modo3UnAsesinoAbatidoSumaCaeYCierraSuVentana()
    {
        Cargar("main_3");
        Hasta("1 / 3");
        GameObject asesino = Objeto("Asesinos0(Clone)");
        // Three frames down reach the killer. The shot scores between 1000 and 3100, and the
        // killer sinks below its spawn height while the window stays open. The window closes only
        // later, once the killer object is gone.
        Apuntar(0, -1, 3);
        Disparar();
        Assert.InRange(Numero("TextScore"), 1000, 3100);
        Host.Run(1.4f);
        Assert.True(asesino.transform.position.y < -4.15f);
        Assert.NotNull(Objeto("VentanasAbiertas0"));
        Hasta(() => Objeto("Ventanas0") != null);
        Assert.Null(Objeto("Asesinos0(Clone)"));
    }

    [Fact]
    public void Modo3ElAsesinoQueDisparaPrimeroQuitaUnaVida()
    {
        Cargar("main_3");
        Hasta("1 / 2");
        float muerte = Time.time;
        // When "1 / 2" shows the shooting time is 2, and "2 / 2" comes no sooner than 3 s later.
        Assert.Equal(2f, Controlador_3.instancia.TiempoAsesinoDispara, 3);
        Hasta("2 / 2");
        Assert.True(Time.time - muerte >= 3f);
        Hasta(() => Objeto("TextGameOver") != null);
        Hasta(() => Host.Scene == "introduccion_win");
    }

    [Fact]
    public void Modo3ElCargadorSeVaciaParpadeaYSeRecarga()
    {
        Cargar("main_3");
        // Ten clicks leave the ammo text empty and the label goes red. R refills it to ten '+'
        // marks, and 0.7 s on the label is white again.
        Hasta(() => Controlador_3.instancia.SePuedeDisparar);
        for (int i = 0; i < 10; i++)
        {
            Disparar();
        }
        Assert.Equal("", Texto("BalasText").text);
        Hasta(() => Texto("BalasTextTexto").color.Equals(Color.red));
        Host.Press(KeyCode.R);
        Host.Frame();
        Assert.Equal("++++++++++", Texto("BalasText").text);
        Host.Run(0.7f);
        Assert.Equal(Color.white, Texto("BalasTextTexto").color);
    }

    [Theory]
    [InlineData("main", 0.5f, 1f, -0.5f, -9f)]
    [InlineData("main_2", 4f, 1f, -4f, -9f)]
    [InlineData("main_3", 5f, 3.5f, -5f, -3f)]
    public void LaMirillaQuedaEnSuCajaYVuelveAlCentro(string escena, float x, float y, float x0, float y0)
    {
        Cargar(escena);
        Transform mirilla = Objeto("Mirilla").transform;
        Apuntar(1, 1, 20);
        // Twenty frames pin the crosshair to a corner of its box, for example (0.5, 1) and then
        // (-0.5, -9) in main. Mouse1 puts it back at the origin.
        Assert.Equal(new Vector2(x, y), (Vector2)mirilla.localPosition);
        Apuntar(-1, -1, 20);
        Assert.Equal(new Vector2(x0, y0), (Vector2)mirilla.localPosition);
        Host.Press(KeyCode.Mouse1);
        Host.Frame();
        Assert.Equal(Vector2.zero, (Vector2)mirilla.localPosition);
    }

    [Fact]
    public void LasNubesDerivanYVuelvenPorLaDerecha()
    {
        Cargar("main");
        Transform nube = Objeto("Cielo").transform;
        Host.Run(1f);
        // The cloud drifts left about 0.3 per second. Moved to -19.9, it reappears near 20 within
        // 0.5 s and keeps its height of 4.
        Assert.Equal(-0.3f, nube.position.x, 1);
        nube.position = new Vector3(-19.9f, 4, 0);
        Host.Run(0.5f);
        Assert.InRange(nube.position.x, 19.8f, 20f);
        Assert.Equal(4f, nube.position.y);
    }

    [Fact]
    public void ElSombreroSaltaYSeDetiene()
    {
        Cargar("main");
        Hasta("fire !");
        Apuntar(0, 1, 6);
        Disparar();
        Transform sombrero = Objeto("Sombrero").transform;
        Host.Run(0.2f);
        // After the hit the hat rises above 1.6 within 0.2 s, then turns Kinematic and stays still
        // at a height between 1.25 and 1.4.
        Assert.True(sombrero.localPosition.y > 1.6f);
        Hasta(() => sombrero.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Kinematic);
        float altura = sombrero.localPosition.y;
        Host.Run(0.5f);
        Assert.InRange(altura, 1.25f, 1.4f);
        Assert.Equal(altura, sombrero.localPosition.y);
    }
}
