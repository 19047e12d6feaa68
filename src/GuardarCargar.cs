/*
 * Saves and loads the decks in DatosDelJuego to one binary file in Application.persistentDataPath.
 * The first instance becomes the static singleton and survives scene loads, and any later one
 * destroys itself. Guardar rewrites the whole file through DatosAGuardar.Escribir, and Cargar
 * replaces both static lists with what DatosAGuardar.Leer returns, or with empty lists when there
 * is no file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GuardarCargar : MonoBehaviour
{
    public static GuardarCargar guardarCargar;
    string rutaArchivo;

    private void Awake()
    {
        
        // Awake sets the singleton before any Start, which lets GameController.Start call Cargar.
        if (guardarCargar == null)
        {
            guardarCargar = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (guardarCargar != this)
        {
            Destroy(gameObject);
        }

        // Setting the path in Awake makes it ready for a Cargar call from another object's Start.
        rutaArchivo = Application.persistentDataPath + "/datosGuardados.dat";
    }
    private void Start()
    {

        rutaArchivo = Application.persistentDataPath + "/datosGuardados.dat";
    }

    public void Guardar()
    {
        Debug.Log("Guardar");
        // File.Create truncates an existing file, so each save replaces every earlier deck.
        FileStream fileStream = File.Create(rutaArchivo);
        // Disposed when the method ends, even if Escribir throws, so the file is always closed.
        using BinaryWriter b = new BinaryWriter(fileStream);

        DatosAGuardar datosGuardados = new DatosAGuardar();
        // These assign references to the live static lists, so Escribir writes their current
        // contents.
        datosGuardados.barajasEnDisco = DatosDelJuego.barajas;
        datosGuardados.nombreBarajasEnDisco = DatosDelJuego.nombreBarajas;

        datosGuardados.Escribir(b);
    }

    public void Cargar()
    {
        if (File.Exists(rutaArchivo))
        {
            FileStream fileStream = File.Open(rutaArchivo, FileMode.Open);
            BinaryReader b = new BinaryReader(fileStream);

            DatosAGuardar datosGuardados;
            try
            {
                datosGuardados = DatosAGuardar.Leer(b);
            }
            catch (System.Exception e) when (e is IOException || e is System.FormatException)
            {
                // A truncated or damaged file is closed below and loads as no decks.
                datosGuardados = new DatosAGuardar();
            }
            // The loaded lists become the live lists; a header mismatch or damaged file yields
            // empty ones.
            DatosDelJuego.barajas = datosGuardados.barajasEnDisco;
            DatosDelJuego.nombreBarajas = datosGuardados.nombreBarajasEnDisco;

            b.Close();
        }
        else
        {
            DatosDelJuego.barajas = new List<List<string>>();
            DatosDelJuego.nombreBarajas = new List<string>();
        }
    }

    public void Delete()
    {
        if (File.Exists(rutaArchivo))
        {
            Debug.Log("Borrar guardado");


            File.Delete(rutaArchivo);
            // With the file gone, Cargar takes its no-file branch and empties both lists.
            Cargar();
        }
    }

}

[System.Serializable]
class DatosAGuardar
{
    /// <summary>
    /// Written first and checked on load; any other leading string loads as no decks.
    /// </summary>
    const string cabecera = "DatosGuardados1";

    public List<List<string>> barajasEnDisco = new List<List<string>>();
    public List<string> nombreBarajasEnDisco = new List<string>();

    public void Escribir(BinaryWriter b)
    {
        // Layout: header, deck count, then for each deck its card count and length-prefixed card
        // names, then name count and names.
        b.Write(cabecera);
        b.Write(barajasEnDisco.Count);
        foreach (List<string> baraja in barajasEnDisco)
        {
            b.Write(baraja.Count);
            foreach (string carta in baraja)
            {
                b.Write(carta);
            }
        }
        b.Write(nombreBarajasEnDisco.Count);
        foreach (string nombre in nombreBarajasEnDisco)
        {
            b.Write(nombre);
        }
    }

    public static DatosAGuardar Leer(BinaryReader b)
    {
        DatosAGuardar datos = new DatosAGuardar();
        // A mismatching header returns the empty lists rather than reading further.
        if (b.ReadString() != cabecera)
        {
            return datos;
        }

        int numBarajas = b.ReadInt32();
        for (int i = 0; i < numBarajas; i++)
        {
            List<string> baraja = new List<string>();
            int numCartas = b.ReadInt32();
            for (int j = 0; j < numCartas; j++)
            {
                baraja.Add(b.ReadString());
            }
            datos.barajasEnDisco.Add(baraja);
        }

        int numNombres = b.ReadInt32();
        for (int i = 0; i < numNombres; i++)
        {
            datos.nombreBarajasEnDisco.Add(b.ReadString());
        }
        return datos;
    }

}
