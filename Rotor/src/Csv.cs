using System;
using System.Globalization;
using System.IO;

namespace Rotor
{
    /// <summary>
    /// Reads TRotorparameters.3po: ';' separated, decimal comma, one header line, then one row per
    /// structure (struktur;h_vag;t_folie;b_veckad_plat;b_slatplat;n_veckning;C_h_2;C_h_1;C_h_0;
    /// C_alpha_2;C_alpha_1;C_alpha_0;C_Delta_p_2;C_Delta_p_1;C_Delta_p_0;C_renblasningsflode;
    /// C_lackageflode;C_tryckfall_hygro).
    /// </summary>
    class Csv
    {
        string[] rader = new string[0];
        string[][] celler = new string[0][];

        /// <summary>
        /// ok is set true when the file was read and false when it could not be.
        /// </summary>
        public void ReadCsvFile(string path, ref bool ok)
        {
            try
            {
                rader = File.ReadAllLines(path);
                ok = true;
            }
            catch (Exception)
            {
                rader = new string[0];
                ok = false;
            }
        }

        public void putCellsInStringArray()
        {
            celler = new string[rader.Length][];
            for (int i = 0; i < rader.Length; i++)
            {
                celler[i] = rader[i].Split(';');
            }
        }

        /// <summary>
        /// The row of the structure, after the header line. A structure that is not found gives
        /// all fields 0.
        /// </summary>
        public Rotorberakningsdata rotorberakningsdata(Csv csv, string struktur)
        {
            Rotorberakningsdata data = default(Rotorberakningsdata);
            for (int i = 1; i < csv.celler.Length; i++)
            {
                string[] rad = csv.celler[i];
                if (rad.Length < 18 || rad[0] != struktur)
                {
                    continue;
                }
                data.h_vag = tal(rad[1]);
                data.t_folie = tal(rad[2]);
                data.b_veckad_plat = tal(rad[3]);
                data.b_slatplat = tal(rad[4]);
                data.n_veckning = tal(rad[5]);
                data.C_h_2 = tal(rad[6]);
                data.C_h_1 = tal(rad[7]);
                data.C_h_0 = tal(rad[8]);
                data.C_alpha_2 = tal(rad[9]);
                data.C_alpha_1 = tal(rad[10]);
                data.C_alpha_0 = tal(rad[11]);
                data.C_Delta_p_2 = tal(rad[12]);
                data.C_Delta_p_1 = tal(rad[13]);
                data.C_Delta_p_0 = tal(rad[14]);
                data.C_renblasningsflode = tal(rad[15]);
                data.C_lackageflode = tal(rad[16]);
                data.C_tryckfall_hygro = tal(rad[17]);
            }
            return data;
        }

        static double tal(string cell)
        {
            return Double.Parse(cell, CultureInfo.GetCultureInfo("sv-SE"));
        }
    }
}
