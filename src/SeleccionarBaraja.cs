/*
 * Drives a deck selection screen: it lists saved decks as rows, lets the player put up to two of
 * them into two slots, view or delete any deck, and then hands the chosen cards to the match.
 * State lives in UI colors as well as in fields. A row's name button is white when free and dark
 * grey (.2, .2, .2) while it fills a slot. Its view button is grey while a card viewer is open
 * right below the row. A slot is black with "ELIJE UNA BARAJA" when empty, or white with the deck
 * name when filled. CargarBarajas must run first to build the rows and wire their buttons, and
 * Continuar reads the slots and switches canvases to start the match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SeleccionarBaraja : MonoBehaviour
{
    /// <summary>
    /// Static instance; Start copies this component's inspector references onto it, so code
    /// reaching the class through this field sees the same prefabs, container and slots.
    /// </summary>
    public static SeleccionarBaraja seleccionarBaraja = new SeleccionarBaraja();
    public GameObject BarajaCategoriasPrefab;
    public GameObject VisorCartasPrefab;
    public GameObject CartaPrefab;
    public GameObject Container;
    public GameObject Baraja1;
    public GameObject Baraja2;
    public GameObject ContainerEnPartida;
    /// <summary>
    /// Card names of the decks in slot 1 and slot 2; null means the slot is empty, which is how
    /// Seleccionar decides which slot to fill.
    /// </summary>
    List<string> B1, B2;
    // Start is called before the first frame update
    void Start()
    {
        seleccionarBaraja.BarajaCategoriasPrefab = BarajaCategoriasPrefab;
        seleccionarBaraja.VisorCartasPrefab = VisorCartasPrefab;
        seleccionarBaraja.CartaPrefab = CartaPrefab;
        seleccionarBaraja.Container = Container;
        seleccionarBaraja.Baraja1 = Baraja1;
        seleccionarBaraja.Baraja2 = Baraja2;
    }

    public void CargarBarajas()
    {
        // Loading runs before DatosDelJuego.nombreBarajas is read below.
        GuardarCargar.guardarCargar.Cargar();
        int numChilds = Container.transform.childCount;
        // Old rows and any open viewers are removed, last to first, and both slots are then
        // emptied, so reopening the screen always starts with no selection.
        for (int i = (numChilds - 1); i >= 0; i--)
        {
            GameObject.Destroy(Container.transform.GetChild(i).gameObject);
        }
        B1 = null;
        B2 = null;
        Baraja1.GetComponent<Image>().color = Color.black;
        Baraja1.transform.GetChild(0).gameObject.GetComponent<Text>().text = "ELIJE UNA BARAJA";
        Baraja2.GetComponent<Image>().color = Color.black;
        Baraja2.transform.GetChild(0).gameObject.GetComponent<Text>().text = "ELIJE UNA BARAJA";
        foreach (string x in DatosDelJuego.nombreBarajas)
        {
            GameObject b = Instantiate(BarajaCategoriasPrefab);
            b.transform.SetParent(Container.transform);
            // SetParent keeps world scale by default, so local scale is reset to 1 to fit the
            // container.
            b.transform.localScale = new Vector3(1f, 1f, 1f);
            // Row layout the other handlers rely on: child 0 is the name button with its Text at
            // child 0, child 1 deletes and child 2 views.
            b.transform.GetChild(0).gameObject.transform.GetChild(0).GetComponent<Text>().text = x;
            Button clickButton = b.transform.GetChild(0).gameObject.GetComponent<Button>();
            clickButton.onClick.AddListener(Seleccionar);
            clickButton = b.transform.GetChild(1).gameObject.GetComponent<Button>();
            clickButton.onClick.AddListener(BorrarBaraja);
            clickButton = b.transform.GetChild(2).gameObject.GetComponent<Button>();
            clickButton.onClick.AddListener(VerBaraja);
        }
    }

    public void Seleccionar()
    {
        // Called from a row's name button, so the selected object is that button and its child 0
        // Text holds the deck name.
        GameObject baraja = EventSystem.current.currentSelectedGameObject;
        string nombreBaraja = baraja.transform.GetChild(0).gameObject.GetComponent<Text>().text;
        if (baraja.GetComponent<Image>().color == Color.white)
        {
            // With both slots taken the row stays white, so it is never marked without a slot.
            if (B1 != null && B2 != null)
            {
                return;
            }
            // The row is greyed before a slot is filled; B1 is tried first, so the first pick goes
            // to slot 1 and the second to slot 2.
            baraja.GetComponent<Image>().color = new Color(.2f, .2f, .2f, 1f);
            if (B1 == null)
            {
                B1 = new List<string>();
                // nombreBarajas and barajas are parallel lists: the index of the matching name
                // selects that deck's list of card names, which is copied into B1.
                for (int a = 0; a < DatosDelJuego.nombreBarajas.Count; a++)
                {
                    if (DatosDelJuego.nombreBarajas[a] == nombreBaraja)
                    {
                        // The header is set before the card loop, so a saved deck with no cards
                        // still shows in its slot.
                        Baraja1.GetComponent<Image>().color = Color.white;
                        Baraja1.transform.GetChild(0).gameObject.GetComponent<Text>().text = nombreBaraja;
                        foreach (string b in DatosDelJuego.barajas[a])
                        {
                            B1.Add(b);
                            Debug.Log(b);
                        }
                    }
                }
            }
            else if (B2 == null)
            {
                B2 = new List<string>();
                for (int a = 0; a < DatosDelJuego.nombreBarajas.Count; a++)
                {
                    if (DatosDelJuego.nombreBarajas[a] == nombreBaraja)
                    {
                        Baraja2.GetComponent<Image>().color = Color.white;
                        Baraja2.transform.GetChild(0).gameObject.GetComponent<Text>().text = nombreBaraja;
                        foreach (string b in DatosDelJuego.barajas[a])
                        {
                            B2.Add(b);
                            Debug.Log(b);
                        }
                    }
                }
            }
        }
        else
        {
            // A grey row was in a slot, so it turns white again and the slot whose header shows
            // this name is emptied; if slot 1 does not show it, slot 2 is cleared.
            baraja.GetComponent<Image>().color = Color.white;
            if (Baraja1.transform.GetChild(0).gameObject.GetComponent<Text>().text == nombreBaraja)
            {
                B1 = null;
                Baraja1.GetComponent<Image>().color = Color.black;
                Baraja1.transform.GetChild(0).gameObject.GetComponent<Text>().text = "ELIJE UNA BARAJA";
            }
            else
            {
                B2 = null;
                Baraja2.GetComponent<Image>().color = Color.black;
                Baraja2.transform.GetChild(0).gameObject.GetComponent<Text>().text = "ELIJE UNA BARAJA";
            }
        }
    }

    public void Deseleccionar()
    {
        // Called from a slot itself: the selected object is compared with Baraja1 to know which
        // slot to clear, and only a white (filled) slot does anything.
        GameObject baraja = EventSystem.current.currentSelectedGameObject;
        string nombreBaraja = baraja.transform.GetChild(0).gameObject.GetComponent<Text>().text;
        if (baraja.GetComponent<Image>().color == Color.white)
        {
            int numChilds = Container.transform.childCount;
            for (int i = (numChilds - 1); i >= 0; i--)
            {
                // Finds the row whose name matches the slot's header and turns its name button
                // white so that deck can be picked again.
                if (Container.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text == nombreBaraja)
                {
                    Container.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color = Color.white;
                }
            }
            if (baraja == Baraja1)
            {
                B1 = null;
                Baraja1.GetComponent<Image>().color = Color.black;
                Baraja1.transform.GetChild(0).gameObject.GetComponent<Text>().text = "ELIJE UNA BARAJA";
            }
            else
            {
                B2 = null;
                Baraja2.GetComponent<Image>().color = Color.black;
                Baraja2.transform.GetChild(0).gameObject.GetComponent<Text>().text = "ELIJE UNA BARAJA";
            }
        }
    }

    public void BorrarBaraja()
    {
        // The delete button is child 1 of its row, so its parent is the row and the deck name sits
        // in child 0's Text.
        GameObject b = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject;
        string nombreBaraja = b.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text;
        for (int a = 0; a < DatosDelJuego.nombreBarajas.Count; a++)
        {
            if (DatosDelJuego.nombreBarajas[a] == nombreBaraja)
            {
                // Both parallel lists lose the same index so names and card lists stay paired,
                // then the change is saved at once.
                DatosDelJuego.nombreBarajas.RemoveAt(a);
                DatosDelJuego.barajas.RemoveAt(a);
                GuardarCargar.guardarCargar.Guardar();
                // A grey name button means the deck is in a slot, which is emptied the same way
                // Seleccionar does when a row is deselected.
                if(b.transform.GetChild(0).gameObject.GetComponent<Image>().color == new Color(.2f, .2f, .2f, 1f))
                {
                    if (Baraja1.transform.GetChild(0).gameObject.GetComponent<Text>().text == nombreBaraja)
                    {
                        B1 = null;
                        Baraja1.GetComponent<Image>().color = Color.black;
                        Baraja1.transform.GetChild(0).gameObject.GetComponent<Text>().text = "ELIJE UNA BARAJA";
                    }
                    else
                    {
                        B2 = null;
                        Baraja2.GetComponent<Image>().color = Color.black;
                        Baraja2.transform.GetChild(0).gameObject.GetComponent<Text>().text = "ELIJE UNA BARAJA";
                    }
                }
                // A non-white view button means a viewer is open; VerBaraja places it right after
                // the row, so sibling index + 1 finds it. Destroy takes effect at the end of the
                // frame, so the row's index is still valid here.
                if (b.transform.GetChild(2).gameObject.GetComponent<Image>().color != Color.white)
                {
                    GameObject.Destroy(Container.transform.GetChild(b.transform.GetSiblingIndex() + 1).gameObject);
                }
                GameObject.Destroy(b);
            }
        }
    }

    public void VerBaraja()
    {
        // Toggle: a white view button opens a viewer, a grey one closes it.
        if (EventSystem.current.currentSelectedGameObject.GetComponent<Image>().color == Color.white)
        {
            EventSystem.current.currentSelectedGameObject.GetComponent<Image>().color = new Color(.2f, .2f, .2f, 1f);
            GameObject Padre = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject;
            string nombreBaraja = Padre.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text;
            GameObject VisorCartas = Instantiate(VisorCartasPrefab);
            VisorCartas.transform.SetParent(Container.transform);
            // The viewer goes directly under its row, so it shows there in the list and is later
            // found at the row's index + 1 when closing or deleting.
            VisorCartas.transform.SetSiblingIndex(Padre.transform.GetSiblingIndex() + 1);
            VisorCartas.transform.localScale = new Vector3(1f, 1f, 1f);
            List<string> barajaSeleccionada = new List<string>();
            for (int a = 0; a < DatosDelJuego.nombreBarajas.Count; a++)
            {
                if (DatosDelJuego.nombreBarajas[a] == nombreBaraja)
                {
                    foreach (string b in DatosDelJuego.barajas[a])
                    {
                        barajaSeleccionada.Add(b);
                        Debug.Log(b);
                    }
                }
            }
            if(barajaSeleccionada != null)
            {
                foreach (string x in barajaSeleccionada)
                {
                    GameObject g = Instantiate(CartaPrefab);
                    // Each card name is matched against sprite names; with no match the card keeps
                    // the prefab's sprite, and with several matches the last one wins.
                    foreach (Sprite y in CrearBaraja.sprites)
                    {
                        if (y.name == x)
                        {
                            g.GetComponent<Image>().sprite = y;
                        }
                    }
                    g.transform.SetParent(VisorCartas.transform);
                    g.transform.localScale = new Vector3(1f, 1f, 1f);
                }
            }
            // The ScrollRect sits on Container's parent.
            StartCoroutine(Rebuild(Container.transform.parent.gameObject));
        }
        else
        {
            EventSystem.current.currentSelectedGameObject.GetComponent<Image>().color = Color.white;
            GameObject Padre = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject;
            GameObject.Destroy(Container.transform.GetChild(Padre.transform.GetSiblingIndex() + 1).gameObject);
        }
    }

    private IEnumerator Rebuild(GameObject g)
    {
        // The ScrollRect is off for the rest of the frame and back on after it, so it resumes with
        // the layout that includes the newly added viewer.
        g.GetComponent<ScrollRect>().enabled = false;
        yield return new WaitForEndOfFrame();
        g.GetComponent<ScrollRect>().enabled = true;
    }


    public void Continuar()
    {
        // Only a filled slot 1 lets the match start. Slot 2 may be empty: then B2 is null, baraja2
        // stays an empty list and n2 is the placeholder text.
        if(Baraja1.GetComponent<Image>().color == Color.white)
        {
            DatosDelJuego.baraja1 = new List<GameObject>();
            DatosDelJuego.baraja2 = new List<GameObject>();
            // Cards left from an earlier match are cleared from ContainerEnPartida before new ones
            // are built.
            int numChilds = ContainerEnPartida.transform.childCount;
            for (int i = (numChilds - 1); i >= 0; i--)
            {
                GameObject.Destroy(ContainerEnPartida.transform.GetChild(i).gameObject);
            }
            if (B1 != null)
            {
                foreach (string x in B1)
                {
                    GameObject g = Instantiate(CartaPrefab);
                    foreach (Sprite y in CrearBaraja.sprites)
                    {
                        if (y.name == x)
                        {
                            g.GetComponent<Image>().sprite = y;
                        }
                    }
                    g.transform.SetParent(ContainerEnPartida.transform);
                    g.transform.localScale = new Vector3(1f, 1f, 1f);
                    // Cards are created inactive, in deck order, and kept in
                    // DatosDelJuego.baraja1.
                    g.SetActive(false);
                    DatosDelJuego.baraja1.Add(g);
                }
            }
            if (B2 != null)
            {
                foreach (string x in B2)
                {
                    GameObject g = Instantiate(CartaPrefab);
                    foreach (Sprite y in CrearBaraja.sprites)
                    {
                        if (y.name == x)
                        {
                            g.GetComponent<Image>().sprite = y;
                        }
                    }
                    g.transform.SetParent(ContainerEnPartida.transform);
                    g.transform.localScale = new Vector3(1f, 1f, 1f);
                    g.SetActive(false);
                    DatosDelJuego.baraja2.Add(g);
                }
            }

            string n1 = Baraja1.transform.GetChild(0).gameObject.GetComponent<Text>().text;
            string n2 = Baraja2.transform.GetChild(0).gameObject.GetComponent<Text>().text;
            // The slot headers give the deck names passed to EmpezarPartida.
            Partida.partida.EmpezarPartida(n1, n2);
            Canvas seleccionBaraja = GameObject.FindGameObjectWithTag("SeleccionarBaraja").GetComponent<Canvas>();
            Canvas partida = GameObject.FindGameObjectWithTag("Partida").GetComponent<Canvas>();
            // Swapping sorting orders puts the Partida canvas in front of this one; both canvases
            // are found by tag.
            seleccionBaraja.sortingOrder = 0;
            partida.sortingOrder = 1;
        }
        else
        {
            // With slot 1 empty, an error message is shown through GameController instead of
            // starting.
            StartCoroutine(GameController.gameController.MensajeDeError("ELIJE UNA BARAJA"));
        }
    }
}
