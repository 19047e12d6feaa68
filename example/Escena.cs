using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// What the Unity scene would hold, built with the engine's stand-in: the objects, their components,
/// the scripts' public fields and each button's onClick. It also does the engine's part of a click
/// and prints the screen on top.
/// </summary>
public class Escena
{
    public CrearBaraja crearBaraja;
    public SeleccionarBaraja seleccionarBaraja;
    public Partida partida;
    Canvas error;
    Text errorMensaje;

    /// <summary>
    /// The buttons of the screen last printed, numbered from 1.
    /// </summary>
    public List<GameObject> botones = new List<GameObject>();

    /// <summary>
    /// Loads a fresh scene, builds it and runs its first frame.
    /// </summary>
    public Escena()
    {
        Engine.LoadEmptyScene();
        EventSystem.current = Objeto("EventSystem", null).AddComponent<EventSystem>();
        GameController gameController = Objeto("GameController", null).AddComponent<GameController>();
        GuardarCargar guardarCargar = Objeto("GuardarCargar", null).AddComponent<GuardarCargar>();
        CrearBaraja cb = crearBaraja = Objeto("CrearBaraja", null).AddComponent<CrearBaraja>();
        SeleccionarBaraja sb = seleccionarBaraja = Objeto("SeleccionarBaraja", null).AddComponent<SeleccionarBaraja>();
        Partida pa = partida = Objeto("Partida", null).AddComponent<Partida>();

        // Prefabs: under no canvas, never shown.
        GameObject carta = Boton("Carta", null);
        GameObject fila = Objeto("Fila", null);
        Texto("Texto", Boton("Nombre", fila), "");
        Etiquetado("BORRAR", fila);
        Etiquetado("VER", fila);
        cb.CartaPrefab = sb.CartaPrefab = pa.cartaPrefab = carta;
        sb.BarajaCategoriasPrefab = fila;
        sb.VisorCartasPrefab = Objeto("Visor", null);

        GameObject inicio = Lienzo("Inicio");
        Etiquetado("CREAR BARAJA", inicio, gameController.CrearBarajaBtn, cb.Recargar);
        Etiquetado("SELECCIONAR BARAJA", inicio, gameController.SeleccionarBarajaBtn, sb.CargarBarajas);
        Etiquetado("BORRAR DATOS", inicio, guardarCargar.Delete);
        Etiquetado("SALIR", inicio, gameController.Salir);

        GameObject crear = Lienzo("CrearBaraja");
        cb.ScrollVertical = Objeto("ScrollVertical", crear);
        cb.ScrollHorizontal = Objeto("ScrollHorizontal", crear);
        Etiquetado("CREAR", crear, cb.Crear);
        Etiquetado("ATRAS", crear, gameController.AtrasCrearBaraja);
        cb.PopUpGuardar = Objeto("PopUpGuardar", crear);
        cb.Nombre = Texto("Nombre", cb.PopUpGuardar, "ESCRIBE UN NOMBRE");
        for (char letra = 'A'; letra <= 'Z'; letra++)
        {
            Etiquetado(letra.ToString(), cb.PopUpGuardar, cb.AñadirLetra);
        }
        Etiquetado("BORRAR", cb.PopUpGuardar, cb.BorrarLetra);
        Etiquetado("CANCELAR", cb.PopUpGuardar, cb.Cancelar);
        Etiquetado("GUARDAR", cb.PopUpGuardar, cb.GuardarBaraja);
        cb.PopUpGuardar.SetActive(false);

        GameObject seleccionar = Lienzo("SeleccionarBaraja");
        GameObject vista = Objeto("Vista", seleccionar);
        vista.AddComponent<ScrollRect>();
        sb.Container = Objeto("Container", vista);
        sb.Baraja1 = Hueco("Baraja1", seleccionar, sb.Deseleccionar);
        sb.Baraja2 = Hueco("Baraja2", seleccionar, sb.Deseleccionar);
        sb.Baraja1.GetComponent<Image>().color = sb.Baraja2.GetComponent<Image>().color = Color.black;
        Etiquetado("CONTINUAR", seleccionar, sb.Continuar);
        Etiquetado("ATRAS", seleccionar, gameController.AtrasSeleccionarBaraja);

        GameObject enPartida = Lienzo("Partida");
        pa.corazon = new Sprite { name = "corazon" };
        pa.corazonRoto = new Sprite { name = "corazonRoto" };
        pa.unaBaraja = Objeto("unaBaraja", enPartida);
        pa.baraja0 = Hueco("baraja0", pa.unaBaraja, pa.Baraja1);
        for (int i = 1; i <= 5; i++)
        {
            Boton("Corazon" + i, pa.unaBaraja, pa.Corazon).GetComponent<Image>().sprite = pa.corazon;
        }
        pa.dosBarajas = Objeto("dosBarajas", enPartida);
        pa.baraja1 = Hueco("baraja1", pa.dosBarajas, pa.Baraja1);
        pa.baraja2 = Hueco("baraja2", pa.dosBarajas, pa.Baraja2);
        pa.dosBarajas.SetActive(false);
        pa.containerEnPartida = sb.ContainerEnPartida = Objeto("containerEnPartida", enPartida);
        pa.incapacitado = Texto("incapacitado", enPartida, "INCAPACITADO");
        pa.incapacitado.SetActive(false);
        Etiquetado("BARAJAR", enPartida, pa.Barajar);
        Etiquetado("ATRAS", enPartida, gameController.AtrasPartida);

        GameObject lienzoError = Lienzo("Error");
        error = lienzoError.GetComponent<Canvas>();
        GameObject mensaje = Texto("Mensaje", lienzoError, "");
        mensaje.tag = "ErrorMensaje";
        errorMensaje = mensaje.GetComponent<Text>();

        Engine.RunFrame(Frame);
    }

    const float Frame = 1 / 64f;

    /// <summary>
    /// A player's click: selects the button and invokes its onClick, unless the button is disabled
    /// or its object inactive. Then about one second of frames.
    /// </summary>
    public void Pulsar(GameObject boton)
    {
        Button button = boton.GetComponent<Button>();
        if (button.enabled && boton.activeInHierarchy)
        {
            EventSystem.current.SetSelectedGameObject(boton);
            // As the engine does, a handler's exception is logged and the game goes on.
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
        for (int i = 0; i < 64; i++)
        {
            Engine.RunFrame(Frame);
        }
    }

    /// <summary>
    /// The screen on top: its name, the error message when that canvas is above it, then every
    /// active object under it, indented by depth, with what a player sees and the buttons numbered.
    /// </summary>
    public string Pantalla()
    {
        Canvas arriba = null;
        foreach (string nombre in new[] { "Inicio", "CrearBaraja", "SeleccionarBaraja", "Partida" })
        {
            Canvas pantalla = GameObject.FindGameObjectWithTag(nombre).GetComponent<Canvas>();
            if (arriba == null || pantalla.sortingOrder > arriba.sortingOrder)
            {
                arriba = pantalla;
            }
        }
        StringBuilder texto = new StringBuilder(arriba.gameObject.name + "\n");
        if (error.sortingOrder > arriba.sortingOrder)
        {
            texto.Append("!! " + errorMensaje.text + "\n");
        }
        botones.Clear();
        Escribir(texto, arriba.transform, 1);
        return texto.ToString();
    }

    void Escribir(StringBuilder texto, Transform padre, int nivel)
    {
        for (int i = 0; i < padre.childCount; i++)
        {
            GameObject objeto = padre.GetChild(i).gameObject;
            if (!objeto.activeSelf)
            {
                continue;
            }
            texto.Append(new string(' ', 2 * nivel) + objeto.name);
            Text text = objeto.GetComponent<Text>();
            if (text != null)
            {
                texto.Append(" \"" + text.text + "\"");
            }
            Image image = objeto.GetComponent<Image>();
            if (image != null && image.sprite != null)
            {
                texto.Append(" " + image.sprite.name);
            }
            if (image != null && image.color != Color.white)
            {
                texto.Append(" " + image.color);
            }
            if (image != null && !image.enabled)
            {
                texto.Append(" (oculta)");
            }
            if (objeto.GetComponent<Button>() != null)
            {
                botones.Add(objeto);
                texto.Append(" [" + botones.Count + "]");
            }
            texto.Append("\n");
            Escribir(texto, objeto.transform, nivel + 1);
        }
    }

    static GameObject Objeto(string nombre, GameObject padre)
    {
        GameObject objeto = new GameObject(nombre);
        objeto.transform.SetParent(padre?.transform);
        return objeto;
    }

    static GameObject Texto(string nombre, GameObject padre, string texto)
    {
        GameObject objeto = Objeto(nombre, padre);
        objeto.AddComponent<Text>().text = texto;
        return objeto;
    }

    /// <summary>
    /// An Image and a Button whose onClick calls the given handlers in order.
    /// </summary>
    static GameObject Boton(string nombre, GameObject padre, params UnityAction[] acciones)
    {
        GameObject boton = Objeto(nombre, padre);
        boton.AddComponent<Image>();
        Button button = boton.AddComponent<Button>();
        foreach (UnityAction accion in acciones)
        {
            button.onClick.AddListener(accion);
        }
        return boton;
    }

    /// <summary>
    /// A button named after its label, with a child Text holding the label.
    /// </summary>
    static GameObject Etiquetado(string etiqueta, GameObject padre, params UnityAction[] acciones)
    {
        GameObject boton = Boton(etiqueta, padre, acciones);
        Texto("Texto", boton, etiqueta);
        return boton;
    }

    /// <summary>
    /// A deck's slot or pile: a button whose child 0 Text shows the deck's name.
    /// </summary>
    static GameObject Hueco(string nombre, GameObject padre, UnityAction accion)
    {
        GameObject boton = Boton(nombre, padre, accion);
        Texto("Texto", boton, "ELIJE UNA BARAJA");
        return boton;
    }

    static GameObject Lienzo(string etiqueta)
    {
        GameObject lienzo = Objeto(etiqueta, null);
        lienzo.tag = etiqueta;
        lienzo.AddComponent<Canvas>();
        return lienzo;
    }
}
