/*
 * Computes hot-gas superheat for up to three refrigerant circuits by linear interpolation in two
 * refrigerant property tables. hetgasoverhettning_sammanstallning runs hetgasoverhettning for each
 * active circuit, replaces a thrown exception with the start value and raises results to the
 * minimum. hetgasoverhettning chains the lookups: saturation pressures from the saturated-liquid
 * table, two enthalpies from the superheated-gas table, a mass flow from the cooling power, and a
 * reverse lookup from enthalpy back to column 0. All lookups exchange Interpolationsvarde triples
 * passed by ref: interpolerad carries the input in and the result out, and undre and ovre hold the
 * bracketing values.
 */
using System;

namespace VarmepumpsDLL
{
    class Hetgasmodul
    {
        /// <summary>
        /// One result instance is reused by every call. Each call resets circuits 2 and 3 to the
        /// start value and rewrites the rest before returning it.
        /// </summary>
        private Hetgasberakning_resultat Hetgasoverhettning_sammanstallning;


        /// <summary>
        /// Circuit 1 is computed for any count. A count of 2 adds circuit 2, and a count of exactly
        /// 3 adds circuit 3. A count above 3 computes only circuits 1 and 2.
        /// </summary>
        public Hetgasberakning_resultat hetgasoverhettning_sammanstallning(Hetgasberakningsindata Hetgasindata, Indata Konstanter, int n_aktiva_kretsar)
        {
            // Inactive circuits keep these presets. They are overwritten below only when the
            // circuit count covers them.
            Hetgasoverhettning_sammanstallning.Delta_T_hetgasoverhettning_Krets_2 = Konstanter.Delta_T_hetgasoverhettning_start;
            Hetgasoverhettning_sammanstallning.Delta_T_hetgasoverhettning_Krets_3 = Konstanter.Delta_T_hetgasoverhettning_start;

            try
            {
                Hetgasoverhettning_sammanstallning.Delta_T_hetgasoverhettning_Krets_1 = hetgasoverhettning(Hetgasindata.Krets_1, Konstanter);
            }
            catch (Exception)
            {
                // Any exception from the lookups, such as an index outside a property table, falls
                // back to the start value instead of aborting the whole summary.
                Hetgasoverhettning_sammanstallning.Delta_T_hetgasoverhettning_Krets_1 = Konstanter.Delta_T_hetgasoverhettning_start;
            }

            // The floor applies to the fallback as well. Example: with a minimum of 5, a computed
            // 2.3 becomes 5.
            if (Hetgasoverhettning_sammanstallning.Delta_T_hetgasoverhettning_Krets_1 < Konstanter.Delta_T_hetgasoverhettning_min)
            {
                Hetgasoverhettning_sammanstallning.Delta_T_hetgasoverhettning_Krets_1 = Konstanter.Delta_T_hetgasoverhettning_min;
            }


            if (n_aktiva_kretsar > 1)
            {
                try
                {
                    Hetgasoverhettning_sammanstallning.Delta_T_hetgasoverhettning_Krets_2 = hetgasoverhettning(Hetgasindata.Krets_2, Konstanter);
                }

                catch (Exception)
                {
                    Hetgasoverhettning_sammanstallning.Delta_T_hetgasoverhettning_Krets_2 = Konstanter.Delta_T_hetgasoverhettning_start;
                }

                if (Hetgasoverhettning_sammanstallning.Delta_T_hetgasoverhettning_Krets_2 < Konstanter.Delta_T_hetgasoverhettning_min)
                {
                    Hetgasoverhettning_sammanstallning.Delta_T_hetgasoverhettning_Krets_2 = Konstanter.Delta_T_hetgasoverhettning_min;
                }
            }

            // The test is for equality, so a count of 4 or more leaves circuit 3 at its start
            // value.
            if (n_aktiva_kretsar == 3)
            {
                try
                {
                    Hetgasoverhettning_sammanstallning.Delta_T_hetgasoverhettning_Krets_3 = hetgasoverhettning(Hetgasindata.Krets_3, Konstanter);
                }

                catch (Exception)
                {
                    Hetgasoverhettning_sammanstallning.Delta_T_hetgasoverhettning_Krets_3 = Konstanter.Delta_T_hetgasoverhettning_start;
                }

                if (Hetgasoverhettning_sammanstallning.Delta_T_hetgasoverhettning_Krets_3 < Konstanter.Delta_T_hetgasoverhettning_min)
                {
                    Hetgasoverhettning_sammanstallning.Delta_T_hetgasoverhettning_Krets_3 = Konstanter.Delta_T_hetgasoverhettning_min;
                }

            }




            return Hetgasoverhettning_sammanstallning;
        }


        public double hetgasoverhettning(Hetgasberakning_indata Hetgasindata, Indata Konstanter)
        {
            Interpolationsvarde h1, h2, Gasoverhettad_efter_kompressor,
                                Hetgas_efter_kondensering, Vatska_fore_expansionsventil, Vatska_efter_kondensering, Gasoverhettad_efter_foravdrjare,
                                T2_berakning, p_kondensering, Vatska_underkyld;


            // Electrical power scaled by compressor efficiency. It is later divided by the mass
            // flow to get the enthalpy added per unit mass.
            double P2_el_berakning = Hetgasindata.P_el * Konstanter.eta_kompressor;

            //Beräkna mättnadstryck vid förångning
            Vatska_fore_expansionsventil.undre = 0;
            Vatska_fore_expansionsventil.ovre = 0;
            Vatska_fore_expansionsventil.interpolerad = 0;

            Gasoverhettad_efter_kompressor.undre = 0;
            Gasoverhettad_efter_kompressor.ovre = 0;
            Gasoverhettad_efter_kompressor.interpolerad = Hetgasindata.T_forangning;

            // Afterwards Vatska_fore_expansionsventil.interpolerad holds the column-1 value at
            // T_forangning. It then serves as the pressure input for the suction enthalpy lookup.
            interpolationsvarden_mattad_vatska(Konstanter.mattad_vatska, ref Vatska_fore_expansionsventil, ref Gasoverhettad_efter_kompressor);

            //Beräkna mättnadstryck vid kondensering
            p_kondensering.undre = 0;
            p_kondensering.ovre = 0;
            p_kondensering.interpolerad = 0;

            Vatska_efter_kondensering.undre = 0;
            Vatska_efter_kondensering.ovre = 0;
            Vatska_efter_kondensering.interpolerad = Hetgasindata.T_kondensering;

            // p_kondensering.interpolerad becomes the column-1 value at T_kondensering.
            // Vatska_efter_kondensering still carries T_kondensering, and both are reused by the
            // final reverse lookup.
            interpolationsvarden_mattad_vatska(Konstanter.mattad_vatska, ref p_kondensering, ref Vatska_efter_kondensering);

            //Interpolera fram entalpin före kompressorn

            Gasoverhettad_efter_kompressor.interpolerad = Hetgasindata.T_forangning + Konstanter.Delta_T_overhettning;

            h1.undre = 0;
            h1.ovre = 0;
            h1.interpolerad = 0;

            // Evaporation pressure with temperature T_forangning + Delta_T_overhettning.
            // entalpi=true searches column 0 and writes the column-2 result into h1.
            interpolationsvarden_overhettad_gas(Konstanter.overhettad_gas, ref Vatska_fore_expansionsventil, ref Gasoverhettad_efter_kompressor, ref h1, true, false);

            //Interpolera fram entalpin efter kondensatorn

            h2.undre = 0;
            h2.ovre = 0;
            h2.interpolerad = 0;

            Hetgas_efter_kondensering.undre = 0;
            Hetgas_efter_kondensering.ovre = 0;
            Hetgas_efter_kondensering.interpolerad = p_kondensering.interpolerad;

            Vatska_underkyld.undre = 0;
            Vatska_underkyld.ovre = 0;
            Vatska_underkyld.interpolerad = Hetgasindata.T_kondensering - Konstanter.Delta_T_underkylning;

            // underkylning=true makes henv -1, which moves the bracketing rows two steps lower
            // than the false case does.
            interpolationsvarden_overhettad_gas(Konstanter.overhettad_gas, ref Hetgas_efter_kondensering, ref Vatska_underkyld, ref h2, true, true);

            //Beräkna entalpin efter förångaren
            Gasoverhettad_efter_foravdrjare.interpolerad = h2.interpolerad;

            // Cooling power divided by the enthalpy difference, with the evaporator inlet taken
            // equal to h2. Example: P_kyla 10, h1 400 and h2 250 give 10/150 ≈ 0.0667. If h1
            // equals h2, the double division gives infinity and the next step adds nothing.
            double m_koldmedium = Hetgasindata.P_kyla / (h1.interpolerad - Gasoverhettad_efter_foravdrjare.interpolerad);

            T2_berakning.undre = 0;
            T2_berakning.ovre = 0;
            // Continuing the example with P2_el_berakning 3: 400 + 3/0.0667 ≈ 445.
            T2_berakning.interpolerad = h1.interpolerad + P2_el_berakning / m_koldmedium;

            // entalpi=false runs the table in reverse. Rows are searched by column 2 with
            // T2_berakning.interpolerad, and column 0 is interpolated into
            // Vatska_efter_kondensering.interpolerad, overwriting T_kondensering there.
            interpolationsvarden_overhettad_gas(Konstanter.overhettad_gas, ref p_kondensering, ref Vatska_efter_kondensering, ref T2_berakning, false, false);

            // The minuend is now the reverse-lookup result, not T_kondensering. The return value
            // is that result's excess over the condensing temperature.
            return Vatska_efter_kondensering.interpolerad - Hetgasindata.T_kondensering;
        }


        /// <summary>
        /// Searches column 0 with T.interpolerad and interpolates column 1 into p.interpolerad. The
        /// fallback skips zero entries at the end of column 0.
        /// </summary>
        public void interpolationsvarden_mattad_vatska(double[,] matris, ref Interpolationsvarde p, ref Interpolationsvarde T)
        {
            // 10000 marks a bracket that has not been found yet. The fallback check below tests
            // for it.
            p.undre = 10000;
            p.ovre = p.undre;
            T.undre = p.undre;
            T.ovre = p.undre;

            for (int i = 0; i < matris.GetLength(0); i++)
            {
                // The first row above the target gives bracket rows i-1 and i. At i = 0 the i-1
                // index throws, and the catch uses rows 0 and 1 instead, extrapolating below the
                // table.
                if (matris[i, 0] > T.interpolerad)
                {
                    try
                    {
                        p.undre = matris[i - 1, 1];
                        p.ovre = matris[i, 1];
                        T.undre = matris[i - 1, 0];
                        T.ovre = matris[i, 0];
                    }
                    catch (Exception)
                    {
                        p.undre = matris[i, 1];
                        p.ovre = matris[i + 1, 1];
                        T.undre = matris[i, 0];
                        T.ovre = matris[i + 1, 0];
                    }
                    break;
                }
            }

            // This runs when the target is at or above every row and sentinels remain. The last
            // nonzero row and the row before it are used. Example: rows at 40 and 50 with a target
            // of 55 extrapolate past 50.
            if (!(p.undre != 10000 && p.ovre != 10000 && T.undre != 10000) || p.ovre == 10000)
            {
                for (int i = matris.GetLength(0) - 1; i >= 0; i--)
                {
                    if (matris[i, 0] != 0)
                    {
                        p.undre = matris[i - 1, 1];
                        p.ovre = matris[i, 1];
                        T.undre = matris[i - 1, 0];
                        T.ovre = matris[i, 0];
                        break;
                    }
                }
            }

            p.interpolerad = interpolera(T.interpolerad, T.undre, T.ovre, p.undre, p.ovre);
        }

        /// <summary>
        /// Two-level interpolation in a table whose pressure blocks are taken to start 25 rows
        /// apart. It brackets the pressure in column 1, interpolates inside each of the two blocks,
        /// then interpolates between them by pressure. entalpi selects search column 0 with result
        /// column 2, or the reverse.
        /// </summary>
        public void interpolationsvarden_overhettad_gas(double[,] matris, ref Interpolationsvarde p, ref Interpolationsvarde T, ref Interpolationsvarde h, bool entalpi, bool underkylning)
        {
            int i, index_for_P = 25, index_1 = 0, index_2 = 0, p_or_T, type, henv;
            Interpolationsvarde Interpolation_undre_tryck, Interpolation_ovre_tryck, Varde_undre_tryck, Varde_ovre_tryck;

            Interpolation_undre_tryck.undre = 0;
            Interpolation_undre_tryck.ovre = 0;
            Varde_undre_tryck.undre = 0;
            Varde_undre_tryck.ovre = 0;
            Interpolation_ovre_tryck.undre = 0;
            Interpolation_ovre_tryck.ovre = 0;
            Varde_ovre_tryck.undre = 0;
            Varde_ovre_tryck.ovre = 0;

            p.undre = 10000;
            p.ovre = p.undre;

            for (i = 0; i < matris.GetLength(0); i++)
            {
                // The row before the first row whose column 1 exceeds the target supplies p.undre.
                // At row 0 the catch pairs row 0 with the row 25 later.
                if (matris[i, 1] > p.interpolerad)
                {
                    try
                    {
                        p.undre = matris[i - 1, 1];
                        p.ovre = matris[i, 1];
                    }
                    catch (Exception)
                    {
                        p.undre = matris[i, 1];
                        p.ovre = matris[i + index_for_P, 1];
                    }
                    break;
                }
            }

            if (p.undre == 10000 || p.ovre == 10000)
            {
                for (i = matris.GetLength(0) - 1; i >= 0; i--)
                {
                    if (matris[i, 1] != 0)
                    {
                        // Above the last pressure in the table, p.undre is the block 25 rows
                        // before the last nonzero row and p.ovre the last block, so the outer
                        // interpolation extrapolates from the top two pressure levels.
                        p.undre = matris[i - index_for_P, 1];
                        p.ovre = matris[i, 1];
                        break;
                    }
                }
            }

            if (entalpi)
            {
                p_or_T = 0;
                type = 2;

                Interpolation_undre_tryck.interpolerad = T.interpolerad;
                Interpolation_ovre_tryck.interpolerad = T.interpolerad;
            }
            else
            {
                p_or_T = 2;
                type = 0;

                Interpolation_undre_tryck.interpolerad = h.interpolerad;
                Interpolation_ovre_tryck.interpolerad = h.interpolerad;
            }

            if (underkylning)
            {
                // Around the first row that exceeds the target, henv 1 uses rows i and i+1, and
                // henv -1 uses rows i-2 and i-1.
                henv = -1;
            }
            else
            {
                henv = 1;
            }

            for (i = 0; i < matris.GetLength(0); i++)
            {

                // index_1 is the first row holding exactly p.undre. index_2 assumes the
                // higher-pressure block begins 25 rows later.
                if (matris[i, 1] == p.undre)
                {
                    index_1 = i;
                    index_2 = i + index_for_P;
                    break;
                }
            }

            // Scans 26 rows inclusive. If no row exceeds the target, the bracket stays at zero and
            // interpolera gets 0/0, giving NaN. An offset index before row 0 or past the end
            // throws up to hetgasoverhettning's caller.
            for (i = index_1; i <= index_1 + index_for_P; i++)
            {
                if (matris[i, p_or_T] > Interpolation_undre_tryck.interpolerad)
                {
                    Interpolation_undre_tryck.undre = matris[i - 1 + henv, p_or_T];
                    Interpolation_undre_tryck.ovre = matris[i + henv, p_or_T];
                    Varde_undre_tryck.undre = matris[i - 1 + henv, type];
                    Varde_undre_tryck.ovre = matris[i + henv, type];
                    break;
                }
            }


            Varde_undre_tryck.interpolerad = interpolera(Interpolation_undre_tryck.interpolerad, Interpolation_undre_tryck.undre, Interpolation_undre_tryck.ovre, Varde_undre_tryck.undre, Varde_undre_tryck.ovre);

            for (i = index_2; i <= index_2 + index_for_P; i++)
            {
                if (matris[i, p_or_T] > Interpolation_ovre_tryck.interpolerad)
                {
                    Interpolation_ovre_tryck.undre = matris[i - 1 + henv, p_or_T];
                    Interpolation_ovre_tryck.ovre = matris[i + henv, p_or_T];
                    Varde_ovre_tryck.undre = matris[i - 1 + henv, type];
                    Varde_ovre_tryck.ovre = matris[i + henv, type];
                    break;
                }
            }

            Varde_ovre_tryck.interpolerad = interpolera(Interpolation_ovre_tryck.interpolerad, Interpolation_ovre_tryck.undre, Interpolation_ovre_tryck.ovre, Varde_ovre_tryck.undre, Varde_ovre_tryck.ovre);

            // Interpolates across pressure between the two per-block results, which extrapolates
            // when p lies outside the bracket from the fallback.
            double Interpolera_entalpi = interpolera(p.interpolerad, p.undre, p.ovre, Varde_undre_tryck.interpolerad, Varde_ovre_tryck.interpolerad);

            // undre and ovre receive the per-pressure results rather than table entries.
            if (entalpi)
            {
                h.interpolerad = Interpolera_entalpi;
                h.undre = Varde_undre_tryck.interpolerad;
                h.ovre = Varde_ovre_tryck.interpolerad;
            }
            else
            {
                T.interpolerad = Interpolera_entalpi;
                T.undre = Varde_undre_tryck.interpolerad;
                T.ovre = Varde_ovre_tryck.interpolerad;
            }
        }

        /// <summary>
        /// Linear interpolation written with the slope (y_1 - y_2)/(x_1 - x_2), which equals (y_2 -
        /// y_1)/(x_2 - x_1). Example: x_1 0, x_2 10, y_1 2, y_2 4 and x 5 give 2 + 0.2·5 = 3. An x
        /// outside the range extrapolates, and equal x_1 and x_2 give a non-finite double rather
        /// than an exception.
        /// </summary>
        public double interpolera(double x, double x_1, double x_2, double y_1, double y_2)
        {
            return y_1 + (y_1 - y_2) / (x_1 - x_2) * (x - x_1);
        }


    }
}
