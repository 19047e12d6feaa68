/*
 * Static lists shared between screens: saved decks as card-name lists with parallel names, and the
 * card objects of the current match.
 */
using System.Collections.Generic;
using UnityEngine;

public class DatosDelJuego : MonoBehaviour
{
    public static List<List<string>> barajas = new List<List<string>>();
    public static List<string> nombreBarajas = new List<string>();
    public static List<GameObject> baraja1 = new List<GameObject>();
    public static List<GameObject> baraja2 = new List<GameObject>();

}
