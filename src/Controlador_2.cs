/*
 * Runs a two-opponent round loop. Each round spawns two different prefabs from Asesinos, one at x
 * = 11 and one at x = -11, each with its own time, reward and alive flag. Update watches the
 * public counter AsesinosActivos; when it reaches 0, Update resets it to 2 and starts FinDelRound.
 * If both alive flags are cleared, ContarPuntos counts a time bonus into the score before the next
 * round. Otherwise the next round starts directly. ActualizarVidasMuertos lowers L at most once
 * per round, and when L is not positive a round start shows game over instead.
 */
using System.Globalization;
using System.Threading;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Controlador_2 : MonoBehaviour {

	public static Controlador_2 instancia;
	AudioSource miAudio;
	public AudioClip sonidoEntradoWildman;
	public AudioClip sonidoEsperando;
	public AudioClip sonidoFuego;
	public AudioClip sonidoMusicaFunebre;
	public AudioClip sonidoGameOver;
	public AudioClip sonidoVictoria;
	public AudioClip sonidoPuntos;

	[HideInInspector]
	public bool Falta;
	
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
	public GameObject GloboDerecho;
	public GameObject GloboIzquierdo;
	public GameObject GloboYouWon;
	public GameObject GloboFaltaDerecha;
	public GameObject GloboFaltaIzquierda;
	public GameObject TextGameOver;
	public GameObject PanelGuardaArma;
	public GameObject PanelRojo;
	public Text TextTuTimeDerecho;
	public Text TextTuTimeIzquierdo;

	public float SacarPistolaEn;
	public bool MirillaEnPantalla;
	public float TiempoAsesinoDerecho;
	public float TiempoAsesinoIzquierdo;
	public float TuTiempoDerecho;
	public float TuTiempoIzquierdo;
	public int AsesinoRecompenzaDerecha;
	public int AsesinoRecompenzaIzquierda;
	/// <summary>
	/// Cleared when a round spawns and set when a round ends, half a second before the next spawn.
	/// </summary>
	public bool Destruir;

	public int W;
	public int TiempoMinimoAsesinos = 8;
	public int TiempoMaximoAsesinos = 16;
	public bool SalirPorDerecha = true;
	public bool AsesinoDerechoVivo = true;
	public bool AsesinoIzquiedoVivo = true;
	public int AsesinosActivos = 2;
	public int L = 3;
	int Puntos;
	/// <summary>
	/// Lets ActualizarVidasMuertos lower L only once per round; NuevoWildmans sets it back to true.
	/// </summary>
	bool EstoyVivo = true;

	public void Awake () {
		instancia = this;
		miAudio = GetComponent<AudioSource>();
	}

	void Start () {
		// Fixes "." as the decimal separator for every "n2" time string in this class.
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
		StartCoroutine(IniciarJuego());
	}

	IEnumerator IniciarJuego () {
		yield return new WaitForSeconds(1);
		while (miAudio.isPlaying) {
			yield return null;
		}
		PanelGuardaArma.SetActive(true);
		while (MirillaEnPantalla) {
			yield return null;
		}
		PanelCentral.SetActive(true);
		PanelScore.SetActive(true);
		// Both sides' panels show from the start because every round has an opponent on each side.
		PanelTimeDerecho.SetActive(true);
		RecompenzaDerecha.SetActive(true);
		PanelTimeIzquierdo.SetActive(true);
		RecompenzaIzquierda.SetActive(true);
		
		NuevoWildmans();
	}

	public void Update () {
		// Resetting to 2 at once stops the next frame's Update from starting FinDelRound again.
		if (AsesinosActivos == 0) {
			SePuedeDisparar = false;
			AsesinosActivos = 2;
			StartCoroutine(FinDelRound());
		}
	}

	IEnumerator FinDelRound () {
		yield return new WaitForSeconds(1);
		// Only a round with both alive flags cleared is won. Any other end skips the bonus and
		// respawns after 1.5 seconds.
		if (!AsesinoDerechoVivo && !AsesinoIzquiedoVivo) {
			StartCoroutine(ContarPuntos());
		} else {
			Destruir = true;
			PanelRojo.SetActive(false);
			yield return new WaitForSeconds(0.5f);
			NuevoWildmans();
		}
	}

	IEnumerator ContarPuntos () {
		GloboYouWon.SetActive(true);
		GloboYouWon.GetComponentInChildren<Text>().text = "you won !";
		// Lets the current clip finish, then plays the victory clip to its end before counting.
		while (miAudio.isPlaying) {
			yield return null;
		}
		miAudio.clip = sonidoVictoria;
		miAudio.Play();
		while (miAudio.isPlaying) {
			yield return null;
		}
		int Bonus = 0;
		miAudio.clip = sonidoPuntos;
		// The time is rounded to two decimals, then each pass adds 0.1 and 1000 bonus. For
		// example, 1.23 against 1.50 ticks to 1.33 and 1.43, and the step below snaps it to 1.50,
		// for 3000 in all.
		TuTiempoIzquierdo = (Mathf.Round(TuTiempoIzquierdo * 100f)/100f);
		//Tics de Puntos
		while (TuTiempoIzquierdo < TiempoAsesinoIzquierdo - 0.1f) {
			TuTiempoIzquierdo = TuTiempoIzquierdo + 0.1f;
			Bonus += 1000;
			GloboYouWon.GetComponentInChildren<Text>().text = "bonus " + Bonus.ToString();

			TextTuTimeIzquierdo.text = TuTiempoIzquierdo.ToString("n2") + "\n" + TiempoAsesinoIzquierdo.ToString("n2");
			miAudio.Play();
			yield return new WaitForSeconds(0.1f);
		}
		// A gap under 0.1 still earns one last 1000 and snaps the shown time to the opponent's. A
		// time already at or above the opponent's earns no bonus.
		if (TuTiempoIzquierdo < TiempoAsesinoIzquierdo) {
			TuTiempoIzquierdo = TiempoAsesinoIzquierdo;
			Bonus += 1000;
			GloboYouWon.GetComponentInChildren<Text>().text = "bonus " + Bonus.ToString();
			TextTuTimeIzquierdo.text = TuTiempoIzquierdo.ToString("n2") + "\n" + TiempoAsesinoIzquierdo.ToString("n2");
			miAudio.Play();
		}
		while (miAudio.isPlaying) {
			yield return null;
		}
		// The left side is scored first with its reward plus bonus; then Bonus resets and the same
		// steps run for the right side.
		Controlador_2.instancia.ActualizarScore(AsesinoRecompenzaIzquierda + Bonus);
		miAudio.Play();
		yield return new WaitForSeconds(1f);
		Bonus = 0;
		TuTiempoDerecho = (Mathf.Round(TuTiempoDerecho * 100f)/100f);
		//Tics de Puntos
		while (TuTiempoDerecho < TiempoAsesinoDerecho - 0.1f) {
			TuTiempoDerecho = TuTiempoDerecho + 0.1f;
			Bonus += 1000;
			GloboYouWon.GetComponentInChildren<Text>().text = "bonus " + Bonus.ToString();
			TextTuTimeDerecho.text = TuTiempoDerecho.ToString("n2") + "\n" + TiempoAsesinoDerecho.ToString("n2");
			miAudio.Play();
			yield return new WaitForSeconds(0.1f);
		}
		if (TuTiempoDerecho < TiempoAsesinoDerecho) {
			TuTiempoDerecho = TiempoAsesinoDerecho;
			Bonus += 1000;
			GloboYouWon.GetComponentInChildren<Text>().text = "bonus " + Bonus.ToString();
			TextTuTimeDerecho.text = TuTiempoDerecho.ToString("n2") + "\n" + TiempoAsesinoDerecho.ToString("n2");
			miAudio.Play();
		}
		while (miAudio.isPlaying) {
			yield return null;
		}
		Controlador_2.instancia.ActualizarScore(AsesinoRecompenzaDerecha + Bonus);
		miAudio.Play();
		while (miAudio.isPlaying) {
			yield return null;
		}
		GloboYouWon.SetActive(false);
		// Raised half a second before the next round spawns, after the right side's score clip
		// ends.
		Destruir = true;
		yield return new WaitForSeconds(0.5f);
		NuevoWildmans();
	}

	public void NuevoWildmans () {
		EstoyVivo = true;
		StartCoroutine(GenerarWildmans());
	}

	IEnumerator GenerarWildmans () {
		if (L > 0) {
			PanelGuardaArma.SetActive(true);
			while (MirillaEnPantalla) {
				yield return null;
			}
			PanelGuardaArma.SetActive(false);
			W = W + 1;
			SacarPistolaEn = Random.Range(1f,4f);
			Destruir = false;
			Falta = false;
			AsesinoDerechoVivo = true;
			// Integer Random.Range excludes 5, so indices run 0 to 4 and Asesinos needs at least
			// five prefabs.
			int No = Random.Range(0,5);
			// SalirPorDerecha is true only while the right-side Instantiate runs, so code reading
			// it during that call, such as an Awake, sees the right side. From then on it stays
			// false.
			SalirPorDerecha = true;
			Instantiate(Asesinos[No],new Vector3(11f,-3.1f,0f),Quaternion.identity);
			AsesinoIzquiedoVivo = true;
			int No2 = Random.Range(0,5);
			// Redraws until the left prefab differs from the right one; with five choices this
			// ends almost at once.
			while (No2 == No) {
				No2 = Random.Range(0,5);
			}
			SalirPorDerecha = false;
			Instantiate(Asesinos[No2],new Vector3(-11f,-3.1f,0f),Quaternion.identity);
			TextWins.text = W.ToString() + "\n" + L.ToString();
			miAudio.clip = sonidoEntradoWildman;
			miAudio.Play();
			SePuedeDisparar = true;
			// From these defaults, TiempoMinimoAsesinos reaches its floor of 4 at round 12 and
			// TiempoMaximoAsesinos reaches 6 at round 15.
			if (W%3 == 0) {
				if (TiempoMinimoAsesinos > 4) {
					TiempoMinimoAsesinos = TiempoMinimoAsesinos - 1;
				}
				if (TiempoMaximoAsesinos > 6) {
					TiempoMaximoAsesinos = TiempoMaximoAsesinos - 2;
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

	public void PlaySonidoVictoria () {
		miAudio.clip = sonidoVictoria;
		miAudio.Play();
	}

	public void DetenerSonidos () {
		miAudio.Stop();
	}

	/// <summary>
	/// Reads TiempoAsesinoDerecho, so set it before calling. The top line stays "0.00".
	/// </summary>
	public void ActualizarHudDerecho () {
		PanelTimeDerecho.GetComponentInChildren<Text>().text = "0.00" + "\n" + TiempoAsesinoDerecho.ToString("n2");
	}

	public void ActualizarHudIzquierdo () {
		PanelTimeIzquierdo.GetComponentInChildren<Text>().text = "0.00" + "\n" + TiempoAsesinoIzquierdo.ToString("n2");
	}

	/// <summary>
	/// Shows AsesinoRecompenzaDerecha, so set it before calling.
	/// </summary>
	public void ActualizarRecompenzaDerecha () {
		RecompenzaDerecha.GetComponentInChildren<Text>().text = "$ " + AsesinoRecompenzaDerecha.ToString();
	}

	public void ActualizarRecompenzaIzquierda () {
		RecompenzaIzquierda.GetComponentInChildren<Text>().text = "$ " + AsesinoRecompenzaIzquierda.ToString();
	}

	/// <summary>
	/// Musica decides whether the funeral clip plays. Later calls in the same round change nothing.
	/// </summary>
	public void ActualizarVidasMuertos (bool Musica) {
		if (EstoyVivo) {
			EstoyVivo = false;
			L = L - 1;
			TextWins.text = W.ToString() + "\n" + L.ToString();
			if (Musica) {
				PlaySonidoMusicaFunebre();
			}
		}
	}

	public void ActualizarScore (int Cantidad) {
		Puntos += Cantidad;

		// The same seven-digit padding as before: 56 shows "0000056", and higher values keep only
		// their last seven digits.
		string Hueco = "0000000" + Puntos;
		TextScore.text = Hueco.Substring(Hueco.Length - 7);
	}

	IEnumerator ReiniciarJuego () {
		// Waits for the game-over clip and then half a second before loading the scene by name.
		while (miAudio.isPlaying) {
			yield return null;
		}
		yield return new WaitForSeconds(0.5F);
		SceneManager.LoadScene("introduccion_win");
	}
}
