using System;

static class Program
{
    static int Main(string[] args)
    {
        switch (args.Length > 0 ? args[0] : "")
        {
            case "pdf": PdfExample.Run(); return 0;
            case "rotor": RotorExample.Run(); return 0;
            case "ecoheater": EcoHeaterExample.Run(); return 0;
            case "heatpump": HeatPumpExample.Run(); return 0;
            case "cooler": CoolerExample.Run(); return 0;
            default:
                Console.WriteLine("usage: Examples.exe pdf|rotor|ecoheater|heatpump|cooler");
                return 1;
        }
    }
}
