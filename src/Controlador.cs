/*
 * Runs a one-opponent round loop. After the opening clip ends and MirillaEnPantalla clears, each
 * round spawns one prefab from Asesinos at x = 11 or x = -11, shows that side's timer and reward
 * panels, plays the entrance clip and sets SePuedeDisparar. Other scripts reach the controller
 * through the static instancia. They call NuevoWildman for the next round, the PlaySonido methods
 * to swap the one AudioSource clip, and the Actualizar methods to write the HUD. When L is not
 * positive, a round start shows game over and reloads the intro scene instead.
 */
using System.Globalization;
using System.Threading;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Controlador : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so callers can use it only after this object has woken.
	/// </summary>
	public static Controlador instancia;
	/// <summary>
	/// One source for every clip, so each Play method replaces whatever clip was playing.
	/// </summary>
	AudioSource miAudio;
	public AudioClip sonidoEntradoWildman;
	public AudioClip sonidoEsperando;
	public AudioClip sonidoFuego;
	public AudioClip sonidoMusicaFunebre;
	public AudioClip sonidoGameOver;
	public AudioClip sonidoCayoAlPiso;

	[HideInInspector]
	public bool SePuedeDisparar;
	public GameObject[] Asesinos;
	public GameObject PanelCentral;
	public GameObject PanelScore;
	public GameObject PanelTimeDerecho;
	public GameObject PanelTimeIzquierdo;
	public GameObject RecompenzaDerecha;
	public GameObject RecompenzaIzquierda;
	public Text TextScore;
	public Text TextWins;
	public GameObject Globo;
	public GameObject GloboYouWon;
	public GameObject GloboFaltaDerecha;
	public GameObject GloboFaltaIzquierda;
	public GameObject TextGameOver;
	public GameObject PanelGuardaArma;
	public GameObject PanelRojo;
	public bool ConteoRegresivo;
	public bool MirillaEnPantalla;

	public int W;
	public int TiempoMinimoAsesinos = 7;
	public int TiempoMaximoAsesinos = 16;
	public bool SalirPorDerecha = true;
	public int L = 3;
	private int Puntos;
	

	public void Awake () {
		instancia = this;
		miAudio = GetComponent<AudioSource>();
	}
	
	// Use this for initialization
	void Start () {
		// Fixes "." as the decimal separator, so ToString("n2") gives "3.46" and not a form such
		// as "3,46".
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
		StartCoroutine(IniciarJuego());
	}

	IEnumerator IniciarJuego () {
		yield return new WaitForSeconds(1);
		// Waits for anything the AudioSource is already playing to finish before the weapon panel
		// shows.
		while (miAudio.isPlaying) {
			yield return null;
		}
		PanelGuardaArma.SetActive(true);
		// Checked once per frame; play starts only after MirillaEnPantalla turns false.
		while (MirillaEnPantalla) {
			yield return null;
		}
		PanelCentral.SetActive(true);
		PanelScore.SetActive(true);
		NuevoWildman();
	}

	public void NuevoWildman () {
		PanelRojo.SetActive(false);
		StartCoroutine(GenerarWildman());
	}

	IEnumerator GenerarWildman () {
		if (L > 0) {
			PanelGuardaArma.SetActive(true);
			while (MirillaEnPantalla) {
				yield return null;
			}
			PanelGuardaArma.SetActive(false);
			W++;
			int No = 0;
			// The first round keeps the current SalirPorDerecha and Asesinos[0]. Later rounds draw
			// indices 0 to 4, so Asesinos needs at least five prefabs.
			if (W > 1) {
				SalirPorDerecha = System.Convert.ToBoolean(Random.Range(0,2));	//Sale por ojo derecho o izquierdo randomicamente
				No = Random.Range(0,5);											//Sale un asesino al azar
			}
			// Only the chosen side's panels stay visible, and ActualizarHud and
			// ActualizarRecompenza write to that side.
			if (SalirPorDerecha) {
				PanelTimeIzquierdo.SetActive(false);
				RecompenzaIzquierda.SetActive(false);
				PanelTimeDerecho.SetActive(true);
				RecompenzaDerecha.SetActive(true);
				Instantiate(Asesinos[No],new Vector3(11f,-3.1f,0f),Quaternion.identity);
			} else {
				PanelTimeDerecho.SetActive(false);
				RecompenzaDerecha.SetActive(false);
				PanelTimeIzquierdo.SetActive(true);
				RecompenzaIzquierda.SetActive(true);
				Instantiate(Asesinos[No],new Vector3(-11f,-3.1f,0f),Quaternion.identity);
			}
			ActualizarVidasMuertos();
			miAudio.clip = sonidoEntradoWildman;
			miAudio.Play();
			SePuedeDisparar = true;
			// Every third round tightens the range. From the defaults, TiempoMinimoAsesinos goes
			// 7, 6, 5, 4 at rounds 3, 6 and 9 and then stops. TiempoMaximoAsesinos reaches 6 at
			// round 15.
			if (W%3 == 0) {
				if (TiempoMinimoAsesinos > 4) {
					TiempoMinimoAsesinos--;
				}
				if (TiempoMaximoAsesinos > 6) {
					TiempoMaximoAsesinos -= 2;
				}
			}
		} else { //Se terminó el juego
			PanelCentral.SetActive(false);
			PanelTimeDerecho.SetActive(false);
			RecompenzaDerecha.SetActive(false);
			PanelTimeIzquierdo.SetActive(false);
			RecompenzaIzquierda.SetActive(false);
			TextGameOver.SetActive(true);
			miAudio.clip = sonidoGameOver;
			miAudio.Play();
			StartCoroutine(ReiniciarJuego());
		}
	}

	public void PlaySonidoEsperando () {
		miAudio.clip = sonidoEsperando;
		miAudio.Play();
	}

	public void PlaySonidoFuego () {
		miAudio.clip = sonidoFuego;
		miAudio.Play();
	}

	public void PlaySonidoMusicaFunebre () {
		miAudio.clip = sonidoMusicaFunebre;
		miAudio.Play();
	}

	public void PlaySonidoCayoAlPido () {
		miAudio.clip = sonidoCayoAlPiso;
		miAudio.Play();
	}

	public void DetenerSonidos () {
		miAudio.Stop();
	}

	/// <summary>
	/// Writes to the first Text under the current side's panel. The top line stays "0.00" and
	/// Tiempo is rounded, so 4.567 shows as "4.57".
	/// </summary>
	public void ActualizarHud (float Tiempo) {
		if (SalirPorDerecha) {
			PanelTimeDerecho.GetComponentInChildren<Text>().text = "0.00" + "\n" + Tiempo.ToString("n2");
		} else {
			PanelTimeIzquierdo.GetComponentInChildren<Text>().text = "0.00" + "\n" + Tiempo.ToString("n2");
		}
	}

	public void ActualizarRecompenza (int Dinero) {
		if (SalirPorDerecha) {
			RecompenzaDerecha.GetComponentInChildren<Text>().text = "$ " + Dinero.ToString();
		} else {
			RecompenzaIzquierda.GetComponentInChildren<Text>().text = "$ " + Dinero.ToString();
		}
	}

	public void ActualizarVidasMuertos () {
		TextWins.text = W.ToString() + "\n" + L.ToString();
	}

	public void ActualizarScore (int Cantidad) {
		Puntos += Cantidad;

		// Left-pads to seven digits, so 1234 shows "0001234". Past seven digits only the last
		// seven show, so 12345678 shows "2345678".
		string Hueco = "0000000" + Puntos;
		TextScore.text = Hueco.Substring(Hueco.Length - 7);
	}

	IEnumerator ReiniciarJuego () {
		// Lets the game-over clip finish and then waits half a second before loading the scene,
		// which must be in the build.
		while (miAudio.isPlaying) {
			yield return null;
		}
		yield return new WaitForSeconds(0.5F);
		SceneManager.LoadScene("introduccion_win");
	}

}
