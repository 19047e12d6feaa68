using System;
using UnityEngine;

/// <summary>
/// Plays the game on the console: a line is the number of a button on the screen last printed.
/// End of input, or SALIR, ends the run.
/// </summary>
public class Program
{
    public static void Main()
    {
        bool salir = false;
        Application.quitting += () => salir = true;
        Escena escena = new Escena();
        Console.Write(escena.Pantalla());
        string linea;
        while (!salir && (linea = Console.ReadLine()) != null)
        {
            if (int.TryParse(linea, out int numero) && numero >= 1 && numero <= escena.botones.Count)
            {
                escena.Pulsar(escena.botones[numero - 1]);
            }
            else
            {
                Console.WriteLine(linea + " no es un botón");
            }
            if (!salir)
            {
                Console.Write(escena.Pantalla());
            }
        }
    }
}
