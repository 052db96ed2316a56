/*
 * Chooses one example by the first argument and returns 0 after it runs, or prints the usage and
 * returns 1 when the name is unknown or missing.
 */
using System;

static class Program
{
    /// <summary>
    /// Windows Forms, used by the cadview example, needs a single-threaded apartment.
    /// </summary>
    [STAThread]
    static int Main(string[] args)
    {
        switch (args.Length > 0 ? args[0] : "")
        {
            case "pdf": PdfExample.Run(); return 0;
            case "rotor": RotorExample.Run(); return 0;
            case "ecoheater": EcoHeaterExample.Run(); return 0;
            case "heatpump": HeatPumpExample.Run(); return 0;
            case "cooler": CoolerExample.Run(); return 0;
            case "cad": CadExample.Run(); return 0;
            case "cadview": CadViewExample.Run(args); return 0;
            default:
                Console.WriteLine("usage: Examples.exe pdf|rotor|ecoheater|heatpump|cooler|cad|cadview [seconds]");
                return 1;
        }
    }
}
