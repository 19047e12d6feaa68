/*
 * Drives the example's scene from xUnit facts. The constructor points the save folder at one temp
 * folder, deletes the save file and builds a fresh Escena, whose first frame runs the scripts'
 * Awake and Start. Helpers click buttons by name or label, read the printed screen (its first line
 * names the canvas on top, its second may hold an error) and list children or their sprites. Each
 * fact then checks three places: the DatosDelJuego statics, the file as Releer reads it back, and
 * the scene's objects. A fact that needs decks calls ConBarajas before any click, because it saves
 * them and then rebuilds the scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds the example's scene and clicks its buttons as a player would. The scripts keep
/// their state in statics, so all tests stay in this one class and run one at a time.
/// </summary>
public class Pruebas
{
    // One folder for every test: the GuardarCargar kept across scenes took its path when the first
    // scene woke.
    static readonly string carpeta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
    /// <summary>
    /// The facts delete this file and also write it by hand. ElArchivo... asserts that it is gone
    /// after BORRAR DATOS, so it must be the file the game saves to.
    /// </summary>
    static readonly string archivo = Path.Combine(carpeta, "datosGuardados.dat");
    Escena escena;

    /// <summary>
    /// xUnit creates a new instance for every fact, so each fact starts with no save file and a new
    /// scene. The file is deleted before the scene is built, so its first frame finds nothing to
    /// load. File.Delete does not throw when the file is missing.
    /// </summary>
    public Pruebas()
    {
        Application.persistentDataPath = carpeta;
        File.Delete(archivo);
        escena = new Escena();
    }

    /// <summary>
    /// Saves UNO (01_A_Corazones, 05_2_Corazones) and DOS (02_A_Picas), then starts again.
    /// </summary>
    void ConBarajas()
    {
        DatosDelJuego.nombreBarajas = new List<string> { "UNO", "DOS" };
        DatosDelJuego.barajas = new List<List<string>> { new List<string> { "01_A_Corazones", "05_2_Corazones" }, new List<string> { "02_A_Picas" } };
        GuardarCargar.guardarCargar.Guardar();
        // The lists are nulled before the scene is rebuilt, so anything they hold afterwards (as
        // AlEmpezar... asserts) came from loading the file.
        DatosDelJuego.nombreBarajas = null;
        DatosDelJuego.barajas = null;
        escena = new Escena();
    }

    void Releer()
    {
        DatosDelJuego.nombreBarajas = null;
        DatosDelJuego.barajas = null;
        // The lists are cleared first, so the asserts that follow see only what the file holds,
        // not what was left in memory.
        GuardarCargar.guardarCargar.Cargar();
    }

    /// <summary>
    /// Clicks the first button on screen named so, or labelled so by its child 0 Text.
    /// </summary>
    void Pulsar(string boton)
    {
        // Pantalla refills escena.botones from the screen now on top; without it the list could be
        // stale or empty. First picks buttons in print order and throws if none matches, which
        // fails the fact.
        escena.Pantalla();
        escena.Pulsar(escena.botones.First(b => b.name == boton || Texto(b) == boton));
    }

    static string Texto(GameObject g)
    {
        // Only child 0 is checked. Etiquetado and Hueco put their label Text there, and a row's
        // name button holds the deck's name. A child 0 without Text gives null.
        return g.transform.childCount > 0 ? g.transform.GetChild(0).GetComponent<Text>()?.text : null;
    }

    string Arriba()
    {
        // The printed screen always ends its first line with "\n", so Split gives at least two
        // parts and index 1 always exists.
        return escena.Pantalla().Split('\n')[0];
    }

    string Mensaje()
    {
        string linea = escena.Pantalla().Split('\n')[1];
        return linea.StartsWith("!! ") ? linea.Substring(3) : null;
    }

    static string[] Sprites(IEnumerable<GameObject> cartas)
    {
        return cartas.Select(c => c.GetComponent<Image>().sprite.name).ToArray();
    }

    static GameObject[] Hijos(GameObject padre)
    {
        return Enumerable.Range(0, padre.transform.childCount).Select(i => padre.transform.GetChild(i).gameObject).ToArray();
    }

    int Sacadas()
    {
        // Only active children count as drawn cards, so a table whose cards are hidden counts 0.
        return Hijos(escena.partida.containerEnPartida).Count(c => c.activeSelf);
    }

    [Fact]
    public void AlEmpezarCargaLasBarajasGuardadasYMuestraInicio()
    {
        ConBarajas();

        Assert.Equal(new[] { "UNO", "DOS" }, DatosDelJuego.nombreBarajas);
        Assert.Equal("Inicio", Arriba());
    }

    [Fact]
    public void LosBotonesCambianDePantallaYSalirTermina()
    {
        Pulsar("CREAR BARAJA");
        Assert.Equal("CrearBaraja", Arriba());
        Pulsar("ATRAS");
        Assert.Equal("Inicio", Arriba());
        // With no deck saved, this button is expected to leave CrearBaraja on top. Once ConBarajas
        // saves two decks, the same button opens SeleccionarBaraja.
        Pulsar("SELECCIONAR BARAJA");
        Assert.Equal("CrearBaraja", Arriba());

        ConBarajas();
        Pulsar("SELECCIONAR BARAJA");
        Assert.Equal("SeleccionarBaraja", Arriba());
        Pulsar("ATRAS");
        Assert.Equal("Inicio", Arriba());
        Pulsar("SELECCIONAR BARAJA");
        Pulsar("UNO");
        Pulsar("CONTINUAR");
        Assert.Equal("Partida", Arriba());
        Pulsar("ATRAS");
        Assert.Equal("SeleccionarBaraja", Arriba());

        bool salio = false;
        Action salir = () => salio = true;
        // Application.quitting is static, so the handler is removed again before the assert;
        // otherwise it would stay subscribed for later facts.
        Application.quitting += salir;
        Pulsar("ATRAS");
        // ATRAS first goes back to Inicio, the only screen with SALIR.
        Pulsar("SALIR");
        Application.quitting -= salir;
        Assert.True(salio);
    }

    [Fact]
    public void ElegirUnaCartaLaAtenuaYPoneSuCopiaPrimero()
    {
        Pulsar("CREAR BARAJA");
        GameObject[] lista = Hijos(escena.crearBaraja.ScrollVertical);
        GameObject elegidas = escena.crearBaraja.ScrollHorizontal;
        // Resources.LoadAll sorts by name, so list index 0 is 01_A_Corazones and index 4 is
        // 05_2_Corazones. The copies are expected newest first: [05, 01].
        escena.Pulsar(lista[0]);
        escena.Pulsar(lista[4]);

        Assert.NotEqual(Color.white, lista[4].GetComponent<Image>().color);
        Assert.Equal(new[] { "05_2_Corazones", "01_A_Corazones" }, Sprites(Hijos(elegidas)));
        // Vector3's == compares within 1e-10 squared distance; Assert.Equal would use the exact
        // Equals.
        Assert.True(elegidas.transform.GetChild(0).localScale == new Vector3(1, 1, 1));

        escena.Pulsar(lista[4]);
        Assert.Equal(Color.white, lista[4].GetComponent<Image>().color);
        Assert.Equal(new[] { "01_A_Corazones" }, Sprites(Hijos(elegidas)));

        // Here the card is chosen again, and then its copy is clicked instead of the list card.
        // The expected outcome is the same as clicking the list card: the copy goes and the list
        // card turns white.
        escena.Pulsar(lista[4]);
        escena.Pulsar(elegidas.transform.GetChild(0).gameObject);
        Assert.Equal(Color.white, lista[4].GetComponent<Image>().color);
        Assert.Equal(new[] { "01_A_Corazones" }, Sprites(Hijos(elegidas)));
    }

    [Fact]
    public void NombrarYGuardarUnaBaraja()
    {
        Pulsar("CREAR BARAJA");
        Pulsar("CREAR");
        Assert.Equal("SELECCIONA TUS CARTAS", Mensaje());

        GameObject[] lista = Hijos(escena.crearBaraja.ScrollVertical);
        // Index 51 is 52_K_Treboles. The save at the end keeps click order (K first), the reverse
        // of the newest-first order the chosen row shows.
        escena.Pulsar(lista[51]);
        escena.Pulsar(lista[0]);
        Pulsar("CREAR");
        // The name still shows its placeholder text, which counts as no name.
        Pulsar("GUARDAR");
        Assert.Equal("POR FAVOR, ESCRIBE UN NOMBRE PARA LA BARAJA", Mensaje());

        Text nombre = escena.crearBaraja.Nombre.GetComponent<Text>();
        Pulsar("O");
        Pulsar("K");
        Assert.Equal("OK", nombre.text);
        // On this screen the only BORRAR printed is the popup's. The Fila prefab that also has one
        // sits under no canvas, so Pantalla never lists it.
        Pulsar("BORRAR");
        Assert.Equal("O", nombre.text);
        Pulsar("BORRAR");
        Assert.Equal("ESCRIBE UN NOMBRE", nombre.text);

        Pulsar("A");
        Pulsar("GUARDAR");
        Assert.Equal("Inicio", Arriba());
        // Reading the file back checks that the deck reached disk, not only the statics.
        Releer();
        Assert.Equal(new[] { "A" }, DatosDelJuego.nombreBarajas);
        Assert.Equal(new[] { "52_K_Treboles", "01_A_Corazones" }, DatosDelJuego.barajas.Single());
    }

    [Fact]
    public void ElArchivoGuardaLasBarajasEnOrdenYSeBorra()
    {
        ConBarajas();
        Assert.Equal(new[] { "01_A_Corazones", "05_2_Corazones" }, DatosDelJuego.barajas[0]);
        Assert.Equal(new[] { "02_A_Picas" }, DatosDelJuego.barajas[1]);

        Pulsar("BORRAR DATOS");
        Assert.False(File.Exists(archivo));
        Assert.Empty(DatosDelJuego.nombreBarajas);

        using (BinaryWriter escritor = new BinaryWriter(File.Create(archivo)))
        {
            // A file whose first string is not the header the game expects must load as two empty
            // lists, not nulls. BinaryWriter writes the string with a length prefix.
            escritor.Write("OtraCabecera");
            escritor.Write(1);
        }
        Releer();
        Assert.Empty(DatosDelJuego.nombreBarajas);
        Assert.Empty(DatosDelJuego.barajas);

        // A save that fails halfway still closes the file, so it can be read again.
        DatosDelJuego.nombreBarajas.Add(null);
        // BinaryWriter.Write throws ArgumentNullException for a null string, so the save stops
        // partway through.
        Assert.Throws<ArgumentNullException>(GuardarCargar.guardarCargar.Guardar);
        Releer();
        Assert.Empty(DatosDelJuego.nombreBarajas);
    }

    [Fact]
    public void ElegirBarajasLlenaLosHuecosYSoltarlasLosVacia()
    {
        ConBarajas();
        DatosDelJuego.nombreBarajas.Add("TRES");
        DatosDelJuego.barajas.Add(new List<string> { "03_A_Diamantes" });
        // The third deck is written to the file so that SELECCIONAR BARAJA, which lists the saved
        // decks, shows three rows.
        GuardarCargar.guardarCargar.Guardar();
        Pulsar("SELECCIONAR BARAJA");
        GameObject[] filas = Hijos(escena.seleccionarBaraja.Container);
        Assert.Equal(new[] { "UNO", "DOS", "TRES" }, filas.Select(f => Texto(f.transform.GetChild(0).gameObject)));

        GameObject hueco1 = escena.seleccionarBaraja.Baraja1, hueco2 = escena.seleccionarBaraja.Baraja2;
        Pulsar("UNO");
        Pulsar("DOS");
        Assert.Equal("UNO", Texto(hueco1));
        Assert.Equal("DOS", Texto(hueco2));

        // A third deck takes no slot while both are full, so a second click on it frees none.
        Pulsar("TRES");
        Pulsar("TRES");
        Assert.Equal("DOS", Texto(hueco2));
        // Child 0 of a row is its name button; white means that deck is not selected.
        Assert.Equal(Color.white, filas[2].transform.GetChild(0).GetComponent<Image>().color);

        Pulsar("UNO");
        Assert.Equal("ELIJE UNA BARAJA", Texto(hueco1));
        // The slot is clicked directly because Pulsar("DOS") would match DOS's row first, since
        // the rows print before the slots.
        escena.Pulsar(hueco2);
        Assert.Equal("ELIJE UNA BARAJA", Texto(hueco2));
        Assert.Equal(Color.white, filas[1].transform.GetChild(0).GetComponent<Image>().color);
    }

    [Fact]
    public void VerAbreLasCartasBajoSuFilaYLasCierra()
    {
        ConBarajas();
        Pulsar("SELECCIONAR BARAJA");
        Pulsar("VER");
        GameObject[] container = Hijos(escena.seleccionarBaraja.Container);
        // VER on UNO's row puts a viewer right after that row: row, viewer holding UNO's two
        // cards, DOS's row.
        Assert.Equal(3, container.Length);
        Assert.Equal(new[] { "01_A_Corazones", "05_2_Corazones" }, Sprites(Hijos(container[1])));

        // The viewer's children are buttons named Carta, so the first VER printed is still UNO's,
        // and clicking it closes the viewer.
        Pulsar("VER");
        Assert.Equal(2, escena.seleccionarBaraja.Container.transform.childCount);
    }

    [Fact]
    public void BorrarUnaBarajaLaQuitaDeLaListaDelArchivoYDeSuHueco()
    {
        ConBarajas();
        Pulsar("SELECCIONAR BARAJA");
        Pulsar("UNO");
        Pulsar("VER");
        // The first BORRAR printed belongs to UNO's row. The facts expect the row, its open viewer
        // and its slot to be cleared, and the file to be rewritten.
        Pulsar("BORRAR");

        GameObject[] filas = Hijos(escena.seleccionarBaraja.Container);
        Assert.Equal(new[] { "DOS" }, filas.Select(f => Texto(f.transform.GetChild(0).gameObject)));
        Assert.Equal("ELIJE UNA BARAJA", Texto(escena.seleccionarBaraja.Baraja1));
        Releer();
        Assert.Equal(new[] { "DOS" }, DatosDelJuego.nombreBarajas);
    }

    [Fact]
    public void ContinuarEmpiezaLaPartidaConUnaODosBarajas()
    {
        ConBarajas();
        Pulsar("SELECCIONAR BARAJA");
        Pulsar("CONTINUAR");
        Assert.Equal("ELIJE UNA BARAJA", Mensaje());
        Assert.Equal("SeleccionarBaraja", Arriba());

        Partida partida = escena.partida;
        Pulsar("UNO");
        Pulsar("CONTINUAR");
        Assert.True(partida.unaBaraja.activeSelf);
        Assert.False(partida.dosBarajas.activeSelf);
        Assert.Equal("UNO", Texto(partida.baraja0));

        // ATRAS keeps UNO in the first slot, so choosing DOS fills the second and CONTINUAR opens
        // the two-pile layout.
        Pulsar("ATRAS");
        Pulsar("DOS");
        Pulsar("CONTINUAR");
        Assert.False(partida.unaBaraja.activeSelf);
        Assert.True(partida.dosBarajas.activeSelf);
        Assert.Equal("UNO", Texto(partida.baraja1));
        Assert.Equal("DOS", Texto(partida.baraja2));
    }

    [Fact]
    public void CadaMontonSacaUnaCartaHastaVaciarseYBarajarLasDevuelve()
    {
        ConBarajas();
        Pulsar("SELECCIONAR BARAJA");
        Pulsar("UNO");
        Pulsar("DOS");
        Pulsar("CONTINUAR");
        Partida partida = escena.partida;
        Transform mesa = partida.containerEnPartida.transform;

        // baraja1 holds UNO (two cards) and baraja2 holds DOS (one card). Each click is followed
        // by about a second of frames. A pile's image is expected to hide once it is empty.
        escena.Pulsar(partida.baraja1);
        Assert.Equal(1, Sacadas());
        Assert.True(mesa.GetChild(mesa.childCount - 1).gameObject.activeSelf);
        Assert.True(partida.baraja1.GetComponent<Image>().enabled);
        escena.Pulsar(partida.baraja1);
        Assert.Equal(2, Sacadas());
        Assert.False(partida.baraja1.GetComponent<Image>().enabled);
        escena.Pulsar(partida.baraja2);
        Assert.Equal(3, Sacadas());
        Assert.False(partida.baraja2.GetComponent<Image>().enabled);

        Pulsar("BARAJAR");
        Assert.Equal(0, Sacadas());
        Assert.True(partida.baraja1.GetComponent<Image>().enabled);
        Assert.True(partida.baraja2.GetComponent<Image>().enabled);
    }

    [Fact]
    public void LosCorazonesRotosAñadenReyesYElQuintoBloquea()
    {
        ConBarajas();
        Pulsar("SELECCIONAR BARAJA");
        Pulsar("DOS");
        Pulsar("CONTINUAR");
        Partida partida = escena.partida;
        // Child 0 is baraja0, and children 1 to 5 are Corazon1 to Corazon5, in the order Escena
        // added them.
        GameObject[] corazones = Hijos(partida.unaBaraja);

        for (int i = 1; i <= 4; i++)
        {
            escena.Pulsar(corazones[i]);
        }
        Assert.Equal(new[] { "02_A_Picas", "49_K_Corazones", "50_K_Picas", "51_K_Diamantes", "52_K_Treboles" }, Sprites(DatosDelJuego.baraja1));
        // With the fifth heart broken, clicking the pile draws nothing.
        escena.Pulsar(corazones[5]);
        Assert.True(partida.incapacitado.activeSelf);
        escena.Pulsar(partida.baraja0);
        Assert.Equal(0, Sacadas());

        escena.Pulsar(corazones[5]);
        Assert.False(partida.incapacitado.activeSelf);
        // Mending heart 4 removes the last king added, 52_K_Treboles.
        escena.Pulsar(corazones[4]);
        Assert.Equal(new[] { "02_A_Picas", "49_K_Corazones", "50_K_Picas", "51_K_Diamantes" }, Sprites(DatosDelJuego.baraja1));

        // A new match after one that ended at zero hearts draws at the first click.
        escena.Pulsar(corazones[4]);
        escena.Pulsar(corazones[5]);
        Pulsar("ATRAS");
        Pulsar("CONTINUAR");
        Assert.False(partida.incapacitado.activeSelf);
        escena.Pulsar(partida.baraja0);
        Assert.Equal(1, Sacadas());
    }
}
