/*
 * Lets the player build a deck from the cards in the Resources folder "baraja_poker" and save it
 * under a typed name. Start fills a vertical grid with one button per sprite. Clicking a grid card
 * dims it and puts a copy in a horizontal strip; clicking either one again undoes that, with
 * copies matched to grid cards by sprite name. The on-screen letter keys fill the name field, and
 * GuardarBaraja appends the chosen card names and the name to the shared deck lists before writing
 * them to disk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CrearBaraja : MonoBehaviour
{
    /// <summary>
    /// Filled in Start and read by Partida.AñadirK to find the K sprites by name, so Start must run
    /// before a match adds K cards.
    /// </summary>
    public static Sprite[] sprites;

    public GameObject ScrollHorizontal, ScrollVertical, CartaPrefab;
    public GameObject PopUpGuardar, Nombre;

    /// <summary>
    /// One grid button per loaded sprite, in load order; the array is sized for 52 entries.
    /// </summary>
    public GameObject[] Cartas = new GameObject[52];

    Color colorNormal = new Color(1, 1, 1, 1f);
    /// <summary>
    /// The dimmed alpha marks a grid card as chosen: AñadirQuitarCarta compares against colorNormal
    /// to decide whether a click adds or removes.
    /// </summary>
    Color colorSeleccionada = new Color(1, 1, 1, 0.2f);

    /// <summary>
    /// Copies shown in the horizontal strip, in the order they were picked; their sprite names
    /// become the saved deck.
    /// </summary>
    List<GameObject> cartasSeleccionadas = new List<GameObject>();

    void Start()
    {
        sprites = Resources.LoadAll<Sprite>("baraja_poker");

        for (int i = 0; i < sprites.Length; i++)
        {
            // Each button gets the same listener, which finds the clicked card through the
            // EventSystem because the listener takes no argument.
            Cartas[i] = Instantiate(CartaPrefab);
            Cartas[i].transform.SetParent(ScrollVertical.transform);
            Cartas[i].transform.localScale = new Vector3(1, 1, 1);
            Cartas[i].GetComponent<Image>().sprite = sprites[i];

            Button button = Cartas[i].GetComponent<Button>();
            button.onClick.AddListener(AñadirQuitarCarta);
        }
    }

    public void Recargar()
    {
        // Resetting the list together with rebuilding the grid brings every card back to undimmed
        // and unselected.
        cartasSeleccionadas = new List<GameObject>();
        int Count = ScrollVertical.transform.childCount;
        // Counting down leaves the indices of children not yet visited unchanged while each one is
        // queued for destruction.
        for (int i = Count - 1; i >= 0; i--)
        {
            Destroy(ScrollVertical.transform.GetChild(i).gameObject);
        }
        Count = ScrollHorizontal.transform.childCount;
        for (int i = Count - 1; i >= 0; i--)
        {
            Destroy(ScrollHorizontal.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < sprites.Length; i++)
        {
            Cartas[i] = Instantiate(CartaPrefab);
            Cartas[i].transform.SetParent(ScrollVertical.transform);
            Cartas[i].transform.localScale = new Vector3(1, 1, 1);
            Cartas[i].GetComponent<Image>().sprite = sprites[i];

            Button button = Cartas[i].GetComponent<Button>();
            button.onClick.AddListener(AñadirQuitarCarta);

        }

    }

    void AñadirQuitarCarta()
    {
        GameObject currentCarta = EventSystem.current.currentSelectedGameObject;
        // Full alpha means not yet chosen, so the card is added; otherwise its copy is removed.
        if (currentCarta.GetComponent<Image>().color == colorNormal)
        {
            GameObject Carta = Instantiate(currentCarta);
            Carta.transform.SetParent(ScrollHorizontal.transform);
            // Sibling index 0 puts the newest pick first in the strip.
            Carta.transform.SetSiblingIndex(0);
            Carta.GetComponent<RectTransform>().sizeDelta = new Vector2(240, 340);

            Button button = Carta.GetComponent<Button>();
            // The copy must only remove itself, so the grid card's add/remove behaviour is
            // replaced with QuitarCartaSeleccionada.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(QuitarCartaSeleccionada);

            cartasSeleccionadas.Add(Carta);

            StartCoroutine(animacionCarta(Carta));

            currentCarta.GetComponent<Image>().color = colorSeleccionada;
        }
        else
        {
            currentCarta.GetComponent<Image>().color = colorNormal;
            for (int i = 0; i < cartasSeleccionadas.Count; i++)
            {
                // The copy was instantiated from the grid card, so both share the same sprite
                // name.
                if (currentCarta.GetComponent<Image>().sprite.name == cartasSeleccionadas[i].GetComponent<Image>().sprite.name)
                {
                    Destroy(cartasSeleccionadas[i]);
                    cartasSeleccionadas.RemoveAt(i);
                }
            }
        }

    }

    public void QuitarCartaSeleccionada()
    {
        GameObject animCarta= null;
        GameObject currentCarta = EventSystem.current.currentSelectedGameObject;
        // Finds the grid card behind the clicked copy by sprite name and restores its colour so a
        // later click adds it again.
        for (int i = 0; i < Cartas.Length; i++)
        {
            if (currentCarta.GetComponent<Image>().sprite.name == Cartas[i].GetComponent<Image>().sprite.name)
            {
                animCarta = Cartas[i];
                animCarta.GetComponent<Image>().color = colorNormal;
            }
        }

        for (int i = 0; i < cartasSeleccionadas.Count; i++)
        {
            if (animCarta.GetComponent<Image>().sprite.name == cartasSeleccionadas[i].GetComponent<Image>().sprite.name)
            {
                Destroy(cartasSeleccionadas[i]);
                cartasSeleccionadas.RemoveAt(i);
            }
        }
    }

    IEnumerator animacionCarta(GameObject car)
    {
        car.transform.localScale = new Vector3(0f, 0f, 0f);
        // Unity compares Vector3 values approximately, so ten steps of 0.1 reach (1, 1, 1) and
        // stop the loop after at least 0.1 seconds.
        while (car.transform.localScale != new Vector3(1, 1, 1))
        {
            car.transform.localScale += new Vector3(0.1f, 0.1f, 0.1f);
            yield return new WaitForSeconds(0.01f);
        }
    }

    public void Crear()
    {
        // The name popup opens only once at least one card is chosen; otherwise an error shows for
        // two seconds.
        if (cartasSeleccionadas.Count != 0)
        {
            PopUpGuardar.SetActive(true);
        }
        else
        {
           StartCoroutine(GameController.gameController.MensajeDeError("SELECCIONA TUS CARTAS"));
        }
    }

    public void AñadirLetra()
    {
        GameObject btn = EventSystem.current.currentSelectedGameObject;
        // The placeholder text stands for an empty name, so the first key replaces it; typing A
        // then B gives "A" then "AB".
        if (Nombre.GetComponent<Text>().text == "ESCRIBE UN NOMBRE")
        {
            Nombre.GetComponent<Text>().text = string.Empty;
        }
        // The letter comes from the Text on the pressed key's first child.
        Nombre.GetComponent<Text>().text += btn.transform.GetChild(0).gameObject.GetComponent<Text>().text;
    }

    public void BorrarLetra()
    {
        if (Nombre.GetComponent<Text>().text != "ESCRIBE UN NOMBRE")
        {
            // Lengths of 2 or more lose one character; a single character reverts to the
            // placeholder, so "AB" goes to "A" and then to "ESCRIBE UN NOMBRE", and the field
            // never holds an empty string.
            if (Nombre.GetComponent<Text>().text.Length - 1 > 0)
            {
                Nombre.GetComponent<Text>().text = Nombre.GetComponent<Text>().text.Substring(0, Nombre.GetComponent<Text>().text.Length - 1);
            }
            else
            {
                Nombre.GetComponent<Text>().text = "ESCRIBE UN NOMBRE";
            }
            
        }
    }

    public void Cancelar()
    {
        PopUpGuardar.SetActive(false);
        Nombre.GetComponent<Text>().text = "ESCRIBE UN NOMBRE";
    }

    public void GuardarBaraja()
    {
        // The placeholder is the only text that counts as no name.
        if(Nombre.GetComponent<Text>().text != "ESCRIBE UN NOMBRE")
        {
            List<string> nombresCartas = new List<string>();
            foreach (GameObject car in cartasSeleccionadas)
            {
                nombresCartas.Add(car.GetComponent<Image>().sprite.name);
            }
            // Deck and name are appended together, so the same index in barajas and nombreBarajas
            // belongs to one deck; the whole file is then rewritten.
            DatosDelJuego.barajas.Add(nombresCartas);
            DatosDelJuego.nombreBarajas.Add(Nombre.GetComponent<Text>().text);
            GuardarCargar.guardarCargar.Guardar();

            Debug.Log("Hay " + DatosDelJuego.barajas.Count + " barajas guardadas");
            Cancelar();
            GameController.gameController.AtrasCrearBaraja();
            StartCoroutine(GameController.gameController.MensajeDeError("BARAJA GUARDADA CORRECTAMENTE"));
        }
        else
        {
            StartCoroutine(GameController.gameController.MensajeDeError("POR FAVOR, ESCRIBE UN NOMBRE PARA LA BARAJA"));
        }
    }
}
