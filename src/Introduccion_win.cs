/*
 * Shows the splash until its music ends, then opens the menu with a default button selected for
 * joystick navigation. A mode button calls BotonGameMode, which hides the menu and loads the
 * matching scene: main, main_2 or main_3.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections;

public class Introduccion_win : MonoBehaviour {

    public  GameObject Menu, ImagenSplash;
    private int        ModoJuegoEscogido;
    private AudioSource miAudio;
   
    public void Awake()
    {
        miAudio = GetComponent<AudioSource>();
    }

    public void Start()
    {
        StartCoroutine(CerrarSplash());
    }

    IEnumerator CerrarSplash()
    {
        //El tiempo de tu splash, reduce la trozo de la imagen en tiempos
        yield return new WaitForSeconds(1f);
        //Espera hasta que termine la musica del splash
        while (miAudio.isPlaying)
        {
            yield return null;
        }
        //Activas el menu y seleccionas uno de los botones ya predeterminados en el inspector
        Menu.SetActive(true);
        // Clears the current selection before setting the default button.
        EventSystem.current.SetSelectedGameObject(null);
        //Rescatar el boton inicial desde la jerarquia de este objeto
        GameObject BotonInicial = transform.GetChild(1).GetChild(0).gameObject;
        // Depends on the hierarchy: the default button must be the first child of this object's
        // second child.
        EventSystem.current.SetSelectedGameObject(BotonInicial);
    }

    public void BotonGameMode(int Mode)
    {
        ModoJuegoEscogido = Mode;
        Menu.SetActive(false);
        AsyncOperation CargarEscena = null;
        // Mode must be 1, 2 or 3, because only those cases assign CargarEscena before
        // allowSceneActivation is set on it.
        switch(ModoJuegoEscogido)
        {
            case 1:
                CargarEscena = SceneManager.LoadSceneAsync("main");
                break;

            case 2:
                CargarEscena = SceneManager.LoadSceneAsync("main_2");
                break;

            //Asesinos
            case 3:
                CargarEscena = SceneManager.LoadSceneAsync("main_3");
                break;

        }
        // Holds the async load back from activating; QuitarSplash then loads the same scene
        // synchronously one frame later.
        CargarEscena.allowSceneActivation = false;     
        StartCoroutine(QuitarSplash());
    }

    IEnumerator QuitarSplash()
    {
        yield return null;
        transform.localPosition = Vector2.zero;
        switch (ModoJuegoEscogido)
        {
            case 1:
                SceneManager.LoadScene("main");
                break;

            case 2:
                SceneManager.LoadScene("main_2");
                break;

            case 3:
                SceneManager.LoadScene("main_3");
                break;
        }
    }
}
