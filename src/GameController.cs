/*
 * Switches between five canvases by sortingOrder, where the one set to 1 is drawn on top and the
 * others sit at 0. A static instance created with new receives the canvases found by tag in Start,
 * so calls made through GameController.gameController use the same canvases. Start first loads
 * saved decks through GuardarCargar, then shows the start screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{

    Canvas cnvInicio, cnvCrearBaraja, cnvSeleccionarBaraja, cnvPartida, cnvError;

    /// <summary>
    /// Made with new, so it cannot run coroutines itself; callers start MensajeDeError on their own
    /// MonoBehaviour.
    /// </summary>
    public static GameController gameController = new GameController();

    void Start()
    {
        // Relies on GuardarCargar.Awake having already set its static instance, since Awake runs
        // before Start for objects present at scene load.
        GuardarCargar.guardarCargar.Cargar();
        Debug.Log("partida guardadas => " + DatosDelJuego.barajas.Count);

        cnvInicio = GameObject.FindGameObjectWithTag("Inicio").GetComponent<Canvas>();
        cnvCrearBaraja = GameObject.FindGameObjectWithTag("CrearBaraja").GetComponent<Canvas>();
        cnvSeleccionarBaraja = GameObject.FindGameObjectWithTag("SeleccionarBaraja").GetComponent<Canvas>();
        cnvPartida = GameObject.FindGameObjectWithTag("Partida").GetComponent<Canvas>();
        cnvError = GameObject.FindGameObjectWithTag("Error").GetComponent<Canvas>();

        gameController.cnvInicio = cnvInicio;
        gameController.cnvCrearBaraja = cnvCrearBaraja;
        gameController.cnvSeleccionarBaraja = cnvSeleccionarBaraja;
        gameController.cnvPartida = cnvPartida;
        gameController.cnvError = cnvError;

        StartSetUp();
    }

    void StartSetUp()
    {

        cnvInicio.sortingOrder = 1;
        cnvCrearBaraja.sortingOrder = 0;
        cnvSeleccionarBaraja.sortingOrder = 0;
        cnvPartida.sortingOrder = 0;
        gameController.cnvError.sortingOrder = 0;
    }

    public void CrearBarajaBtn()
    {
        cnvInicio.sortingOrder = 0;
        cnvCrearBaraja.sortingOrder = 1;
    }

    public void AtrasCrearBaraja()
    {
        gameController.cnvInicio.sortingOrder = 1;
        gameController.cnvCrearBaraja.sortingOrder = 0;
    }

    public void SeleccionarBarajaBtn()
    {
        // With no saved deck names, the deck-selection screen is skipped and the create-deck
        // screen opens.
        if (DatosDelJuego.nombreBarajas.Count != 0)
        {
            cnvInicio.sortingOrder = 0;
            cnvSeleccionarBaraja.sortingOrder = 1;
        }
        else
        {
            CrearBarajaBtn();
        }
    }

    public void AtrasSeleccionarBaraja()
    {
        cnvInicio.sortingOrder = 1;
        cnvSeleccionarBaraja.sortingOrder = 0;
    }

    public void Partida()
    {
        cnvSeleccionarBaraja.sortingOrder = 0;
        cnvPartida.sortingOrder = 1;
    }

    public void AtrasPartida()
    {
        cnvSeleccionarBaraja.sortingOrder = 1;
        cnvPartida.sortingOrder = 0;
    }

    public void Salir()
    {
        Application.Quit();
    }

    public IEnumerator MensajeDeError(string Error)
    {
        // Order 10 lifts the error canvas above every screen for two seconds before it drops back
        // to 0.
        gameController.cnvError.sortingOrder = 10;
        GameObject errorMensaje = GameObject.FindGameObjectWithTag("ErrorMensaje");
        errorMensaje.GetComponent<Text>().text = Error;
        yield return new WaitForSeconds(2f);
        gameController.cnvError.sortingOrder = 0;
    }
}
