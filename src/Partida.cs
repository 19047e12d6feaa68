/*
 * Runs a match with one or two decks whose cards are GameObjects kept hidden in a container;
 * drawing activates a random hidden card. The deck buttons lose their image once every card of
 * their deck is showing, and Barajar hides all cards again. Five heart buttons track damage:
 * breaking one adds a K card to baraja1, reaching zero blocks drawing, and restoring one undoes
 * that step. A static instance built with new receives the inspector references in Start and holds
 * the heart count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Partida : MonoBehaviour
{
    /// <summary>
    /// Methods read and write corazones through this instance, so the count is the same whichever
    /// component handles the click.
    /// </summary>
    public static Partida partida= new Partida();

    public GameObject unaBaraja, dosBarajas;

    public GameObject baraja0, baraja1,baraja2;

    public GameObject cartaPrefab, containerEnPartida;

    public GameObject incapacitado;

    public Sprite corazon, corazonRoto;

    int corazones;

    // Start is called before the first frame update
    void Start()
    {
        partida.unaBaraja = unaBaraja;
        partida.dosBarajas = dosBarajas;
        partida.baraja0 = baraja0;
        partida.baraja1 = baraja1;
        partida.baraja2 = baraja2;
        partida.cartaPrefab = cartaPrefab;
        partida.containerEnPartida = containerEnPartida;
        partida.incapacitado = incapacitado;
        partida.corazon = corazon;
        partida.corazonRoto = corazonRoto;
    }

    public void EmpezarPartida(string nom1, string nom2)
    {

        // baraja0 (one-deck layout) and baraja1 (two-deck layout) both show the first name.
        baraja0.transform.GetChild(0).gameObject.GetComponent<Text>().text = nom1;
        baraja1.transform.GetChild(0).gameObject.GetComponent<Text>().text = nom1;
        baraja2.transform.GetChild(0).gameObject.GetComponent<Text>().text = nom2;

        // An empty baraja2 selects the one-deck layout.
        if (DatosDelJuego.baraja2.Count == 0)
        {
            unaBaraja.SetActive(true);
            dosBarajas.SetActive(false);
            baraja0.GetComponent<Image>().enabled = true;
        }
        else
        {
            unaBaraja.SetActive(false);
            dosBarajas.SetActive(true);
            baraja1.GetComponent<Image>().enabled = true;
            baraja2.GetComponent<Image>().enabled = true;

        }

        partida.corazones = 5;
        // A match that ended at zero hearts left drawing blocked, so the block is lifted here.
        incapacitado.SetActive(false);
        baraja0.GetComponent<Button>().enabled = true;
        baraja1.GetComponent<Button>().enabled = true;
        baraja2.GetComponent<Button>().enabled = true;
        for (int i = 0; i < 5; i++)
        {
            // The heart images are the children of unaBaraja at indices 1 to 5.
            unaBaraja.transform.GetChild(i + 1).gameObject.GetComponent<Image>().sprite = corazon;
        }

    }

    public void Baraja1()
    {
        int numero = Random.Range(0, DatosDelJuego.baraja1.Count);
        // Stays true only if every card is showing; an empty list also leaves it true, so nothing
        // is drawn.
        bool todasCogidas = true;
        for (int i = 0; i < DatosDelJuego.baraja1.Count; i++)
        {
            if(!DatosDelJuego.baraja1[i].activeSelf)
            {
                todasCogidas = false;
            }
        }
        
        if (!todasCogidas)
        {
            // Draws random indices until a hidden card comes up; with 3 cards and 2 showing, it
            // repeats until it hits the third.
            while (DatosDelJuego.baraja1[numero].activeSelf)
            {
                numero = Random.Range(0, DatosDelJuego.baraja1.Count);

            }
            DatosDelJuego.baraja1[numero].SetActive(true);
            // An index at the child count moves the card to the end of the container, so the
            // latest draw appears last.
            DatosDelJuego.baraja1[numero].transform.SetSiblingIndex(containerEnPartida.transform.childCount);

        }

        // The clicked deck button is passed so its image can be hidden once nothing is left to
        // draw.
        ComprobarSiQuedanCartas(EventSystem.current.currentSelectedGameObject, DatosDelJuego.baraja1);

    }

    public void Baraja2()
    {
        int numero = Random.Range(0, DatosDelJuego.baraja2.Count);
        bool todasCogidas = true;
        for (int i = 0; i < DatosDelJuego.baraja2.Count; i++)
        {
            if (!DatosDelJuego.baraja2[i].activeSelf)
            {
                todasCogidas = false;
            }
        }

        if (!todasCogidas)
        {
            while (DatosDelJuego.baraja2[numero].activeSelf)
            {
                numero = Random.Range(0, DatosDelJuego.baraja2.Count);

            }
            DatosDelJuego.baraja2[numero].SetActive(true);
            DatosDelJuego.baraja2[numero].transform.SetSiblingIndex(containerEnPartida.transform.childCount);
        }

        ComprobarSiQuedanCartas(EventSystem.current.currentSelectedGameObject, DatosDelJuego.baraja2);

    }

    void ComprobarSiQuedanCartas( GameObject go, List<GameObject> bar)
    {
        bool todasCogidas = true;
        for (int i = 0; i < bar.Count; i++)
        {
            if (!bar[i].activeSelf)
            {
                todasCogidas = false;
            }
        }

        if (todasCogidas)
        {
            // A deck with no hidden cards loses its image, marking it empty.
            go.GetComponent<Image>().enabled = false;
        }
    }

    public void Barajar()
    {
        // Hiding every card returns it to its deck, so each deck image is shown again.
        foreach (GameObject car in DatosDelJuego.baraja1)
        {
            car.SetActive(false);
        }
        foreach (GameObject car in DatosDelJuego.baraja2)
        {
            car.SetActive(false);
        }
        if (DatosDelJuego.baraja2.Count == 0)
        {
            baraja0.GetComponent<Image>().enabled = true;
        }
        else
        {
            baraja1.GetComponent<Image>().enabled = true;
            baraja2.GetComponent<Image>().enabled = true;
        }
    }

    public void Corazon()
    {
        GameObject btn = EventSystem.current.currentSelectedGameObject;
        // The current sprite tells the state: a full heart breaks and the count falls, a broken
        // one is restored and it rises.
        if (btn.GetComponent<Image>().sprite== corazon)
        {
            btn.GetComponent<Image>().sprite = corazonRoto;
            partida.corazones--;
            AñadirK();
        }
        else
        {
            btn.GetComponent<Image>().sprite = corazon;
            partida.corazones++;
            EliminarK();
        }
    }

    private void AñadirK()
    {
        // At zero hearts the blocking panel appears and all three deck buttons stop responding.
        if (partida.corazones == 0)
        {
            incapacitado.SetActive(true);
            baraja0.GetComponent<Button>().enabled = false;
            baraja1.GetComponent<Button>().enabled = false;
            baraja2.GetComponent<Button>().enabled = false;
        }
        else
        {
            GameObject car = Instantiate(cartaPrefab);
            // Each remaining count maps to one K: 4 hearts adds K of hearts, 3 spades, 2 diamonds,
            // 1 clubs, so four broken hearts add four K cards.
            switch (partida.corazones)
            {
                case 4:
                    foreach (Sprite sprite in CrearBaraja.sprites)
                    {
                        if (sprite.name == "49_K_Corazones")
                        {
                            car.GetComponent<Image>().sprite = sprite;
                        }
                    }
                    break;
                case 3:
                    foreach (Sprite sprite in CrearBaraja.sprites)
                    {
                        if (sprite.name == "50_K_Picas")
                        {
                            car.GetComponent<Image>().sprite = sprite;
                        }
                    }
                    break;
                case 2:
                    foreach (Sprite sprite in CrearBaraja.sprites)
                    {
                        if (sprite.name == "51_K_Diamantes")
                        {
                            car.GetComponent<Image>().sprite = sprite;
                        }
                    }
                    break;
                case 1:
                    foreach (Sprite sprite in CrearBaraja.sprites)
                    {
                        if (sprite.name == "52_K_Treboles")
                        {
                            car.GetComponent<Image>().sprite = sprite;
                        }
                    }
                    break;
                default:
                    break;
            }

            car.transform.SetParent(containerEnPartida.transform);
            car.transform.localScale = new Vector3(1, 1, 1);
            car.SetActive(false);
            // The K joins baraja1 hidden, to be drawn like any other card, and the baraja0 image
            // is shown again because a card is available.
            DatosDelJuego.baraja1.Add(car);
            baraja0.GetComponent<Image>().enabled = true;
        }
    }

    private void EliminarK()
    {
        // Coming back from zero to 1 heart only lifts the block, since reaching zero added no K.
        if (partida.corazones == 1)
        {
            incapacitado.SetActive(false);
            baraja0.GetComponent<Button>().enabled = true;
            baraja1.GetComponent<Button>().enabled = true;
            baraja2.GetComponent<Button>().enabled = true;
        }
        else
        {
            // Otherwise the last entry of baraja1 is destroyed, and the baraja0 image is hidden if
            // no hidden card remains.
            Destroy(DatosDelJuego.baraja1[DatosDelJuego.baraja1.Count-1]);
            DatosDelJuego.baraja1.RemoveAt(DatosDelJuego.baraja1.Count - 1);
            ComprobarSiQuedanCartas(partida.baraja0, DatosDelJuego.baraja1);
        }
        
    }
}
