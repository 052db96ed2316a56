/*
 * Assembles the input set for a cooling-machine or heat-pump calculation from semicolon-separated
 * table files in Data.katalog. Sammanstall_indata runs the steps in order, starting with the unit
 * components. Those supply the circuit count, compressor types and coil names that the constant,
 * compressor and refrigerant lookups then match on. Tube counts per coil follow, and tubes are
 * split evenly between circuits. Every table goes through ReadCsvFile into a fixed-size string
 * grid, numbers are parsed with Swedish formatting, and the Indata value is passed in, filled and
 * returned at each step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace VarmepumpsDLL {
    class Hamta_data {
        /// <summary>
        /// Set by ReadCsvFile through ref. It is cleared at the start of each read and set true
        /// when the file cannot be read, so it only reflects the latest file.
        /// </summary>
        private bool isError = false;

        /// <summary>
        /// Fills Data in place through ref. The lookups must run in this order: Hamta_konstanter
        /// needs n_kretsar, aggregat and Krets_1.typ, and Hamta_kompressordata needs the circuit
        /// types, all of which Hamta_komponenter sets. Tube counts are worked out only for units
        /// with more than one circuit.
        /// </summary>
        public void Sammanstall_indata(ref Indata Data, Boolean varmepump)
        {
            Batterimodul batterimodul = new Batterimodul();
            Kompressormodul kompressormodul = new Kompressormodul();
            CoilData cData;

            Data = Hamta_komponenter(Data, varmepump);
            Data = Hamta_konstanter(Data, varmepump);
            
            Data = Hamta_kompressordata(Data);
            Data = Hamta_koldmediedata(Data);

            //Hämta rördata
            //Flerkrets
            if (Data.n_kretsar > 1)
            {
                if (Data.MasterSelection)
                {
                    // In master-selection mode the tube count is parsed from the coil name through
                    // batterimodul.strang, using field 7 for evaporators and 6 for condensers.
                    // Anything that fails to convert counts as 0 tubes instead of aborting the
                    // whole assembly.
                    try { Data.n_ror_Forangare = Convert.ToDouble(batterimodul.strang(Data.Forangare, 7)); } catch (Exception) { Data.n_ror_Forangare = 0; }
                    try { Data.n_ror_Forangare_1 = Convert.ToDouble(batterimodul.strang(Data.Forangare_1, 7)); } catch (Exception) { Data.n_ror_Forangare_1 = 0; }
                    try { Data.n_ror_Forangare_2 = Convert.ToDouble(batterimodul.strang(Data.Forangare_2, 7)); } catch (Exception) { Data.n_ror_Forangare_2 = 0; }
                    try { Data.n_ror_Forangare_3 = Convert.ToDouble(batterimodul.strang(Data.Forangare_3, 7)); } catch (Exception) { Data.n_ror_Forangare_3 = 0; }
                    try { Data.n_ror_Kondensor = Convert.ToDouble(batterimodul.strang(Data.Kondensor, 6)); } catch (Exception) { Data.n_ror_Kondensor = 0; }
                    try { Data.n_ror_Kondensor_1 = Convert.ToDouble(batterimodul.strang(Data.Kondensor_1, 6)); } catch (Exception) { Data.n_ror_Kondensor_1 = 0; }
                    try { Data.n_ror_Kondensor_2 = Convert.ToDouble(batterimodul.strang(Data.Kondensor_2, 6)); } catch (Exception) { Data.n_ror_Kondensor_2 = 0; }
                    try { Data.n_ror_Kondensor_3 = Convert.ToDouble(batterimodul.strang(Data.Kondensor_3, 6)); } catch (Exception) { Data.n_ror_Kondensor_3 = 0; }
                }
                else
                {
                    // Outside master-selection mode the count comes from coil geometry: height/25
                    // tubes per row, times the number of rows, less unused tubes. Example: height
                    // 500, 4 rows and 2 unused give 20*4-2 = 78.
                    cData = batterimodul.SetCoilData(Data.Forangare, false);
                    Data.n_ror_Forangare = Convert.ToDouble(cData.height / 25 * cData.nRows - cData.notUsedTubes);
                    cData = batterimodul.SetCoilData(Data.Forangare_1, false);
                    Data.n_ror_Forangare_1 = Convert.ToDouble(cData.height / 25 * cData.nRows - cData.notUsedTubes);
                    cData = batterimodul.SetCoilData(Data.Forangare_2, false);
                    Data.n_ror_Forangare_2 = Convert.ToDouble(cData.height / 25 * cData.nRows - cData.notUsedTubes);
                    cData = batterimodul.SetCoilData(Data.Kondensor, false);
                    Data.n_ror_Kondensor = Convert.ToDouble(cData.height / 25 * cData.nRows - cData.notUsedTubes);
                    cData = batterimodul.SetCoilData(Data.Kondensor_1, false);
                    Data.n_ror_Kondensor_1 = Convert.ToDouble(cData.height / 25 * cData.nRows - cData.notUsedTubes);
                    cData = batterimodul.SetCoilData(Data.Kondensor_2, false);
                    Data.n_ror_Kondensor_2 = Convert.ToDouble(cData.height / 25 * cData.nRows - cData.notUsedTubes);
                }
            }

            // Trekrets
            if (Data.n_kretsar > 2 && !Data.MasterSelection)
            {
                // Third-circuit coils are read here only outside master-selection mode; in that
                // mode the block above has already parsed them.
                cData = batterimodul.SetCoilData(Data.Forangare_3, false);
                Data.n_ror_Forangare_3 = Convert.ToDouble(cData.height / 25 * cData.nRows - cData.notUsedTubes);
                cData = batterimodul.SetCoilData(Data.Kondensor_3, false);
                Data.n_ror_Kondensor_3 = Convert.ToDouble(cData.height / 25 * cData.nRows - cData.notUsedTubes);
            }

            // Korrigerar antal rör i kretsarna:
            if (Data.n_ror_Forangare_1 + Data.n_ror_Forangare_2 + Data.n_ror_Forangare_3 != Data.n_ror_Forangare && !Data.MasterSelection)
            {
                // Runs when the circuit coils' tubes don't add up to the whole evaporator. The
                // total is trimmed down to a multiple of the circuit count and shared out evenly,
                // which overwrites the per-circuit figures. Any circuit count other than 2 takes
                // the three-way split.
                if (Data.n_kretsar == 2)
                {
                    // Example: 79 tubes become 78, giving 39 per circuit. The total itself is
                    // lowered, so later code sees the trimmed figure.
                    if ((Data.n_ror_Forangare % 2) == 1) { Data.n_ror_Forangare = Data.n_ror_Forangare - 1; }//Ensure even amount of tubes
                    Data.n_ror_Forangare_1 = Data.n_ror_Forangare / 2;
                    Data.n_ror_Forangare_2 = Data.n_ror_Forangare_1;
                }
                else
                {
                    // Example: 80 leaves remainder 2, so the total becomes 78 and each circuit
                    // gets 26.
                    if ((Data.n_ror_Forangare % 3) == 1) { Data.n_ror_Forangare = Data.n_ror_Forangare - 1; }//Ensure amount of tubes dividable by three
                    else if ((Data.n_ror_Forangare % 3) == 2) { Data.n_ror_Forangare = Data.n_ror_Forangare - 2; }//Ensure amount of tubes dividable by three
                    Data.n_ror_Forangare_1 = Data.n_ror_Forangare / 3;
                    Data.n_ror_Forangare_2 = Data.n_ror_Forangare_1;
                    Data.n_ror_Forangare_3 = Data.n_ror_Forangare_1;
                }
            }


            // Applies the same trimming and even split as for the evaporator, this time to the
            // condenser tubes.
            if (Data.n_ror_Kondensor_1 + Data.n_ror_Kondensor_2 + Data.n_ror_Kondensor_3 != Data.n_ror_Kondensor && !Data.MasterSelection)
            {
                if (Data.n_kretsar == 2)
                {
                    if ((Data.n_ror_Kondensor % 2) == 1) { Data.n_ror_Kondensor = Data.n_ror_Kondensor - 1; }//Ensure even amount of tubes
                    Data.n_ror_Kondensor_1 = Data.n_ror_Kondensor / 2;
                    Data.n_ror_Kondensor_2 = Data.n_ror_Kondensor_1;
                }
                else
                {
                    if ((Data.n_ror_Kondensor % 3) == 1) { Data.n_ror_Kondensor = Data.n_ror_Kondensor - 1; }//Ensure amount of tubes dividable by three
                    else if ((Data.n_ror_Kondensor % 3) == 2) { Data.n_ror_Kondensor = Data.n_ror_Kondensor - 2; }//Ensure amount of tubes dividable by three
                    Data.n_ror_Kondensor_1 = Data.n_ror_Kondensor / 3;
                    Data.n_ror_Kondensor_2 = Data.n_ror_Kondensor_1;
                    Data.n_ror_Kondensor_3 = Data.n_ror_Kondensor_1;
                }

            }
        }

        /// <summary>
        /// Scans TConstantsTCHP.3po row by row, matches column 0 against known keys and copies the
        /// value into Data. If a key appears on several rows, the last one wins; a key missing from
        /// the file leaves its field unchanged. Parse failures are not caught, so they end the call
        /// with an exception.
        /// </summary>
        public Indata Hamta_konstanter(Indata Data, Boolean varmepump)
        {
            string[,] Full_textmatris = new string[100, 8];
            Int32 n = ~0, l = 1;

            // Standard iteration parameters come from column 2 for heat pumps and from column 1
            // otherwise. Every other constant is always taken from column 1.
            l = varmepump ? 2 : 1;

            // The grid holds at most 100 rows and 8 columns, and anything beyond that is dropped.
            // Rows the file does not fill stay null and so match no key. An unreadable file makes
            // ReadCsvFile rethrow, and this method does not catch it.
            Full_textmatris = ReadCsvFile(Path.Combine(Data.katalog, "TConstantsTCHP.3po"), ref this.isError, Full_textmatris.GetLength(0), Full_textmatris.GetLength(1));
            for (n = 0; n <= Full_textmatris.GetLength(0) - 1; n++)
            {
                //Standardvariabler
                if (Data.standardparametrar)
                {
                    // These limits are loaded only when standard parameters are requested, so a
                    // caller that set its own values keeps them. Int16.Parse uses the current
                    // culture, unlike stringToDouble.
                    if (Full_textmatris[n, 0] == "n_iterationer_min")
                    {
                        Data.n_antal_iterationer_min = Int16.Parse(Full_textmatris[n, l]);
                    }

                    if (Full_textmatris[n, 0] == "n_avbrott")
                    {
                        Data.n_avbrottskriterie = stringToDouble(Full_textmatris[n, l]);
                    }
                    if (Full_textmatris[n, 0] == "n_kompressoravbrott")
                    {
                        Data.n_kompressoravbrottskriterie = stringToDouble(Full_textmatris[n, l]);
                    }
                    if (Full_textmatris[n, 0] == "n_kompressoravbrott_Krets_1")
                    {
                        Data.n_kompressoravbrottskriterie_Krets_1 = stringToDouble(Full_textmatris[n, l]);
                    }
                    if (Full_textmatris[n, 0] == "n_hygrorotoravbrott")
                    {
                        Data.n_hygrorotoravbrottskriterie = stringToDouble(Full_textmatris[n, l]);
                    }
                    if (Full_textmatris[n, 0] == "n_energiavbrott")
                    {
                        Data.n_energiavbrottskriterie = stringToDouble(Full_textmatris[n, l]);
                    }
                    if (Full_textmatris[n, 0] == "n_iterationer_max")
                    {
                        Data.n_antal_iterationer_max = Int16.Parse(Full_textmatris[n, l]);
                    }
                }
                // Unlike the standard parameters, these are read on every call, whatever
                // standardparametrar is.
                if (Full_textmatris[n, 0] == "n_forangning")
                {
                    Data.n_forangning = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "n_kompressorreduktion")
                {
                    Data.n_kompressorreduktion = stringToDouble(Full_textmatris[n, 1]);
                }
                // The reduction factors and the evaporation temperature difference depend on the
                // unit kind. Cooling machines are split by single versus multi-circuit and by the
                // aggregat prefix, while heat pumps are split only by circuit count. n_kretsar
                // must already be set for the right variant to load.
                if (!varmepump)
                {
                    if (Data.n_kretsar == 1)
                    {
                        // Any name not starting with "EcoCooler" uses the ThermoCooler constants.
                        if (Data.aggregat.StartsWith("EcoCooler"))
                        {
                            if (Full_textmatris[n, 0] == "n_forangarreduktion_kylmaskin_EcoCooler_enkrets")
                            {
                                Data.n_forangarreduktion = stringToDouble(Full_textmatris[n, 1]);
                            }
                            if (Full_textmatris[n, 0] == "n_kondensorreduktion_kylmaskin_EcoCooler_enkrets")
                            {
                                Data.n_kondensorreduktion = stringToDouble(Full_textmatris[n, 1]);
                            }
                            if (Full_textmatris[n, 0] == "Delta_T_forangning_kylmaskin_EcoCooler_enkrets")
                            {
                                Data.Delta_T_forangning = stringToDouble(Full_textmatris[n, 1]);
                            }
                        }
                        else
                        {
                            if (Full_textmatris[n, 0] == "n_forangarreduktion_kylmaskin_ThermoCooler_enkrets")
                            {
                                Data.n_forangarreduktion = stringToDouble(Full_textmatris[n, 1]);
                            }
                            if (Full_textmatris[n, 0] == "n_kondensorreduktion_kylmaskin_ThermoCooler_enkrets")
                            {
                                Data.n_kondensorreduktion = stringToDouble(Full_textmatris[n, 1]);
                            }
                            if (Full_textmatris[n, 0] == "Delta_T_forangning_kylmaskin_ThermoCooler_enkrets")
                            {
                                Data.Delta_T_forangning = stringToDouble(Full_textmatris[n, 1]);
                            }
                        }
                    }
                    else
                    {
                        if (Data.aggregat.StartsWith("EcoCooler"))
                        {
                            if (Full_textmatris[n, 0] == "n_forangarreduktion_kylmaskin_EcoCooler_flerkrets")
                            {
                                Data.n_forangarreduktion = stringToDouble(Full_textmatris[n, 1]);
                            }
                            if (Full_textmatris[n, 0] == "n_kondensorreduktion_kylmaskin_EcoCooler_flerkrets")
                            {
                                Data.n_kondensorreduktion = stringToDouble(Full_textmatris[n, 1]);
                            }
                            if (Full_textmatris[n, 0] == "Delta_T_forangning_kylmaskin_EcoCooler_flerkrets")
                            {
                                Data.Delta_T_forangning = stringToDouble(Full_textmatris[n, 1]);
                            }
                        }
                        else
                        {
                            if (Full_textmatris[n, 0] == "n_forangarreduktion_kylmaskin_ThermoCooler_flerkrets")
                            {
                                Data.n_forangarreduktion = stringToDouble(Full_textmatris[n, 1]);
                            }
                            if (Full_textmatris[n, 0] == "n_kondensorreduktion_kylmaskin_ThermoCooler_flerkrets")
                            {
                                Data.n_kondensorreduktion = stringToDouble(Full_textmatris[n, 1]);
                            }
                            if (Full_textmatris[n, 0] == "Delta_T_forangning_kylmaskin_ThermoCooler_flerkrets")
                            {
                                Data.Delta_T_forangning = stringToDouble(Full_textmatris[n, 1]);
                            }
                        }
                    }
                }
                if (varmepump)
                {
                    if (Data.n_kretsar == 1)
                    {
                        if (Full_textmatris[n, 0] == "n_forangarreduktion_varmepump_enkrets")
                        {
                            Data.n_forangarreduktion = stringToDouble(Full_textmatris[n, 1]);
                        }
                        if (Full_textmatris[n, 0] == "n_kondensorreduktion_varmepump_enkrets")
                        {
                            Data.n_kondensorreduktion = stringToDouble(Full_textmatris[n, 1]);
                        }
                        if (Full_textmatris[n, 0] == "Delta_T_forangning_varmepump_enkrets")
                        {
                            Data.Delta_T_forangning = stringToDouble(Full_textmatris[n, 1]);
                        }
                    }
                    else
                    {
                        if (Full_textmatris[n, 0] == "n_forangarreduktion_varmepump_flerkrets")
                        {
                            Data.n_forangarreduktion = stringToDouble(Full_textmatris[n, 1]);
                        }
                        if (Full_textmatris[n, 0] == "n_kondensorreduktion_varmepump_flerkrets")
                        {
                            Data.n_kondensorreduktion = stringToDouble(Full_textmatris[n, 1]);
                        }
                        if (Full_textmatris[n, 0] == "Delta_T_forangning_varmepump_flerkrets")
                        {
                            Data.Delta_T_forangning = stringToDouble(Full_textmatris[n, 1]);
                        }
                    }
                }
                if (Full_textmatris[n, 0] == "Delta_T_overhettning")
                {
                    Data.Delta_T_overhettning = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "Delta_T_underkylning")
                {
                    Data.Delta_T_underkylning = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "eta_kompressor")
                {
                    Data.eta_kompressor = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "T_forangning_start")
                {
                    Data.T_forangning_start = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "T_forangning_min")
                {
                    Data.T_forangning_min = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "T_forangning_max")
                {
                    Data.T_forangning_max = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "T_nedstroms_kondensor_start_ACU")
                {
                    Data.T_nedstroms_kondensor_start_ACU = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "T_nedstroms_kondensor_start_ACR")
                {
                    Data.T_nedstroms_kondensor_start_ACR = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "T_nedstroms_forangare_min_varmepump")
                {
                    Data.T_nedstroms_forangare_min_varmepump = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "T_kondensering_start")
                {
                    Data.T_kondensering_start = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "T_kondensering_max")
                {
                    Data.T_kondensering_max = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "Delta_T_kondensering_max")
                {
                    Data.Delta_T_kondensering_max = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "Delta_COP")
                {
                    Data.Delta_COP = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "Delta_COP_vevhusvarmarlage_startfrekvens")
                {
                    Data.Delta_COP_vevhusvarmlage_startfrekvens = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "f_vevhusvarmarlage_start")
                {
                    Data.f_vevhusvarmarlage_start = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "f_vevhusvarmarlage_stopp")
                {
                    Data.f_vevhusvarmarlage_stopp = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "Delta_T_kondensering_forangning_min")
                {
                    Data.Delta_T_kondensering_forangning_min = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "Delta_T_hetgasoverhettning_start")
                {
                    Data.Delta_T_hetgasoverhettning_start = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "Delta_T_hetgasoverhettning_min")
                {
                    Data.Delta_T_hetgasoverhettning_min = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "h_avdunstning")
                {
                    Data.h_avdunstning = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "rho_vatten")
                {
                    Data.rho_vatten = stringToDouble(Full_textmatris[n, 1]);
                }
                if (Full_textmatris[n, 0] == "T_elvarme_max")
                {
                    Data.T_elvarme_max = stringToDouble(Full_textmatris[n, 1]);
                }
                // The row keyed by the first circuit's compressor type carries its maximum and
                // minimum frequency and two interpolation frequencies in columns 1 to 4.
                // Krets_1.typ must therefore be set before this runs.
                if (Full_textmatris[n, 0] == Data.Krets_1.typ)
                {
                    Data.Krets_1.f_max = stringToDouble(Full_textmatris[n, 1]);
                    Data.Krets_1.f_min = stringToDouble(Full_textmatris[n, 2]);
                    Data.Krets_1.f_interpolation_1 = stringToDouble(Full_textmatris[n, 3]);
                    Data.Krets_1.f_interpolation_2 = stringToDouble(Full_textmatris[n, 4]);
                }

            }

            return Data;
        }

        /// <summary>
        /// Finds the row for Data.aggregat in the component table and copies its circuit count,
        /// compressor types, coil names, rotor size and maximum frequency into Data.
        /// MasterSelection decides which of the two table files is read.
        /// </summary>
        public Indata Hamta_komponenter(Indata Data, Boolean varmepump)
        {
            string[,] Full_textmatris = new string[200, 18];
            Int32 n = ~0;
            Boolean varmepumpagg = false;
            Int32 radnummer = 0;

            if (Data.MasterSelection)
            {
                Full_textmatris = ReadCsvFile(Path.Combine(Data.katalog, "TComponentsTCHP_MS.3po"), ref this.isError, Full_textmatris.GetLength(0), Full_textmatris.GetLength(1));
            }
            else
            {
                Full_textmatris = ReadCsvFile(Path.Combine(Data.katalog, "TComponentsTCHP.3po"), ref this.isError, Full_textmatris.GetLength(0), Full_textmatris.GetLength(1));
            }



            // Rows above the "Varmepump" marker row describe cooling machines, and rows from it
            // onward describe heat pumps. varmepumpagg stays true once the marker is passed, so
            // only a match in the section that fits varmepump is taken. With several matches the
            // last wins; with none, radnummer stays 0 and the first row is copied.
            for (n = 0; n <= Full_textmatris.GetLength(0) - 1; n++)
            {
                if (Full_textmatris[n, 0] == "Varmepump")
                {
                    varmepumpagg = true;
                }
                if ((Full_textmatris[n, 0] == Data.aggregat) & (varmepump == false) & (varmepumpagg == false))
                {
                    radnummer = n;
                }
                if ((Full_textmatris[n, 0] == Data.aggregat) & (varmepump == true) & (varmepumpagg == true))
                {
                    radnummer = n;
                }
            }

            // Column layout: 1 is the circuit count, 2 to 4 the compressor type per circuit, 5 to
            // 8 the evaporator followed by its three circuit coils, and 9 to 12 the condensers in
            // the same order. Column 13 holds the rotor size, 14 the unit's maximum frequency and
            // 15 the heater power for heat pumps. Convert.ToInt16 gives 0 for a null cell.
            Data.n_kretsar = Convert.ToInt16(Full_textmatris[radnummer, 1]);

            Data.Krets_1.typ = Full_textmatris[radnummer, 2];
            Data.Krets_2.typ = Full_textmatris[radnummer, 3];
            Data.Krets_3.typ = Full_textmatris[radnummer, 4];

            Data.Forangare = Full_textmatris[radnummer, 5];
            Data.Forangare_1 = Full_textmatris[radnummer, 6];
            Data.Forangare_2 = Full_textmatris[radnummer, 7];
            Data.Forangare_3 = Full_textmatris[radnummer, 8];

            Data.Kondensor = Full_textmatris[radnummer, 9];
            Data.Kondensor_1 = Full_textmatris[radnummer, 10];
            Data.Kondensor_2 = Full_textmatris[radnummer, 11];
            Data.Kondensor_3 = Full_textmatris[radnummer, 12];

            Data.Rotor.storlek = Full_textmatris[radnummer, 13];
            Data.Krets_1.f_max_aggregat = stringToDouble(Full_textmatris[radnummer, 14]);
            // Electric heater power is read only for heat pumps; for cooling machines
            // P_elbatteri_max keeps its previous value.
            if (varmepump)
            {
                Data.P_elbatteri_max = stringToDouble(Full_textmatris[radnummer, 15]);
            }

            return Data;
        }

        /// <summary>
        /// Copies each circuit's compressor block out of TCompressorTCHP.3po. A row naming a
        /// compressor type acts as a header, and the 21 rows beneath it, 39 columns each, become
        /// that circuit's Kompressordata. Circuits sharing a type get the same rows, and a type
        /// found on several rows takes the last block.
        /// </summary>
        public Indata Hamta_kompressordata(Indata Data)
        {
            string[,] Full_textmatris = new string[250, 39];
            Int32 n = ~0, m = 0, radnummer = 0;

            // New arrays are made on each call, so a circuit whose type is not found keeps an
            // all-null block.
            Data.Krets_1.Kompressordata = new string[21, 39];
            Data.Krets_2.Kompressordata = new string[21, 39];
            Data.Krets_3.Kompressordata = new string[21, 39];

            Full_textmatris = ReadCsvFile(Path.Combine(Data.katalog, "TCompressorTCHP.3po"), ref this.isError, Full_textmatris.GetLength(0), Full_textmatris.GetLength(1));

            for (n = 0; n <= Full_textmatris.GetLength(0) - 1; n++)
            {
                if (Full_textmatris[n, 0] == Data.Krets_1.typ)
                {
                    for (m = 0; m <= Data.Krets_1.Kompressordata.GetLength(0) - 1; m++)
                    {
                        for (Int32 k = 0; k <= Data.Krets_1.Kompressordata.GetLength(1) - 1; k++)
                        {
                            // Example: a type header on row 40 copies rows 41 to 61. A header
                            // within the last 21 rows of the 250-row grid indexes past its end and
                            // throws IndexOutOfRangeException.
                            Data.Krets_1.Kompressordata[m, k] = Full_textmatris[n + 1 + m, k];
                        }
                    }
                }
                if (Full_textmatris[n, 0] == Data.Krets_2.typ)
                {
                    for (m = 0; m <= Data.Krets_2.Kompressordata.GetLength(0) - 1; m++)
                    {
                        for (Int32 k = 0; k <= Data.Krets_2.Kompressordata.GetLength(1) - 1; k++)
                        {
                            Data.Krets_2.Kompressordata[m, k] = Full_textmatris[n + 1 + m, k];
                        }
                    }
                }
                if (Full_textmatris[n, 0] == Data.Krets_3.typ)
                {
                    for (m = 0; m <= Data.Krets_3.Kompressordata.GetLength(0) - 1; m++)
                    {
                        for (Int32 k = 0; k <= Data.Krets_3.Kompressordata.GetLength(1) - 1; k++)
                        {
                            Data.Krets_3.Kompressordata[m, k] = Full_textmatris[n + 1 + m, k];
                        }
                    }
                }
            }
            return Data;
        }

        /// <summary>
        /// Loads the R410 saturated table (2 columns) and superheated table (3 columns) into double
        /// arrays. The two header rows of each file are dropped, so grid row n lands at index n-2.
        /// </summary>
        public Indata Hamta_koldmediedata(Indata Data)
        {
            string[,] Kyldata_saturated = new string[350, 2];
            string[,] Kyldata_superheated = new string[800, 3];
            Int32 n = ~0, m = 0;

            // Allocated at full table size before reading, so any index the copy loops never reach
            // keeps the default 0.
            Data.mattad_vatska = new Double[Kyldata_saturated.GetLength(0), Kyldata_saturated.GetLength(1)];
            Data.overhettad_gas = new Double[Kyldata_superheated.GetLength(0), Kyldata_superheated.GetLength(1)];

            Kyldata_saturated = ReadCsvFile(Path.Combine(Data.katalog, "TR410_saturated.3po"), ref this.isError, Kyldata_saturated.GetLength(0), Kyldata_saturated.GetLength(1));

            Kyldata_superheated = ReadCsvFile(Path.Combine(Data.katalog, "TR410_superheated.3po"), ref this.isError, Kyldata_superheated.GetLength(0), Kyldata_superheated.GetLength(1));

            // Example: a saturated file of 100 lines fills indices 0 to 97 from the data and
            // indices 98 to 347 from empty grid cells. The last two indices, 348 and 349, stay 0.
            for (n = 2; n <= Kyldata_saturated.GetLength(0) - 1; n++)
            {
                for (m = 0; m <= Kyldata_saturated.GetLength(1) - 1; m++)
                {
                    // Any cell that fails to parse, including null cells past the end of the file,
                    // is stored as 10000. Callers therefore see that value wherever there is no
                    // data.
                    try
                    { Data.mattad_vatska[n - 2, m] = stringToDouble(Kyldata_saturated[n, m]); }
                    catch (Exception)
                    { Data.mattad_vatska[n - 2, m] = 10000; }
                }
            }

            for (n = 2; n <= Kyldata_superheated.GetLength(0) - 1; n++)
            {
                for (m = 0; m <= Kyldata_superheated.GetLength(1) - 1; m++)
                {
                    try
                    { Data.overhettad_gas[n - 2, m] = stringToDouble(Kyldata_superheated[n, m]); }
                    catch (Exception)
                    { Data.overhettad_gas[n - 2, m] = 10000; }
                }
            }
            return Data;
        }

        #region IO
        /// <summary>
        /// Splits a file into a rows-by-columns grid of strings. Cells that are not read stay null.
        /// On a read failure isError is set and the exception goes on to the caller.
        /// </summary>
        public string[,] ReadCsvFile(string fileName, ref bool isError, Int32 rows, Int32 columns)
        {

            string csvData = "";
            string[,] retData = new string[rows, columns];
            int totalRows = 0;
            int totalColumns = 0;

            // Cleared first so that a flag left over from an earlier file does not carry over.
            isError = false;
            try
            {
                // The whole file is read at once; ReadRow's quote handling is not used on this
                // path.
                using (CsvFileReader reader = new CsvFileReader(fileName))
                {
                    csvData = reader.ReadToEnd();
                }

            }
            catch (Exception)
            {
                isError = true;
                throw;
            }

            // Only CRLF separates lines, so a file with bare LF line ends arrives as a single row.
            string[] bufferData = csvData.Split(new string[] { "\r\n" }, StringSplitOptions.None);

            totalRows = bufferData.Length;
            for (int i = 0; i < totalRows; i++)
            {
                // Lines beyond the grid's row count are ignored.
                if (i >= rows) break;
                string[] rowData = bufferData[i].Split(';');
                // The first line fixes the column count, and a later line with a different number
                // of ';' fields is skipped entirely, leaving its grid row null. Example: a header
                // "a;b;c" keeps "x;y;z" and drops "x;y". A trailing empty line after the last CRLF
                // has one field, so it is dropped unless the header also has one.
                if (i == 0) totalColumns = rowData.Length;
                if (totalColumns == rowData.Length)
                {
                    for (int j = 0; j < totalColumns; j++)
                    {
                        // Fields beyond the grid's width are cut off. Quotes stay as plain text
                        // here because the split happens at every ';'.
                        if (j >= columns) break;

                        retData[i, j] = rowData[j];
                    }
                }
            }
            return retData;
        }

        /// <summary>
        /// Parses with Swedish formatting, so a comma is the decimal separator and "3,5" gives 3.5.
        /// Null input throws ArgumentNullException and bad text throws FormatException; callers
        /// either let these propagate or catch them.
        /// </summary>
        private double stringToDouble(string str) {
            return Double.Parse(str, CultureInfo.GetCultureInfo("sv-SE"));
        }

        /// <summary>
        /// Holds the fields of one parsed line, plus the raw line text in LineText.
        /// </summary>
        public class CsvRow : List<string>
        {
            public string LineText { get; set; }
        }

        /// <summary>
        /// A StreamReader that can also split one line at a time into ';' fields. Double-quoted
        /// fields may contain ';' and doubled quotes.
        /// </summary>
        public class CsvFileReader : StreamReader
        {
            public CsvFileReader(Stream stream)
                : base(stream)
            {
            }

            public CsvFileReader(string filename)
                : base(filename)
            {
            }

            /// <summary>
            /// Reads the next line into row, reusing its existing slots and trimming leftovers so
            /// that row ends up with exactly the parsed fields. Returns false at end of stream or
            /// on an empty line. Example: a;"b;""c""";d gives a, b;"c" and d. A trailing ';' adds
            /// no empty final field.
            /// </summary>
            public bool ReadRow(CsvRow row)
            {
                row.LineText = ReadLine();
                if (String.IsNullOrEmpty(row.LineText))
                    return false;

                int pos = 0;
                // Counts the fields parsed so far on this line, which is also the next slot to
                // fill in row.
                int rows = 0;

                while (pos < row.LineText.Length)
                {
                    string value;

                    // Special handling for quoted field
                    if (row.LineText[pos] == '"')
                    {
                        // Skip initial quote
                        pos++;

                        // Parse quoted value
                        int start = pos;
                        while (pos < row.LineText.Length)
                        {
                            // Test for quote character
                            if (row.LineText[pos] == '"')
                            {
                                // Found one
                                pos++;

                                // If two quotes together, keep one
                                // Otherwise, indicates end of value
                                if (pos >= row.LineText.Length || row.LineText[pos] != '"')
                                {
                                    // Steps back onto the closing quote so the Substring below
                                    // excludes it; the separator loop further down then moves past
                                    // it.
                                    pos--;
                                    break;
                                }
                            }
                            // Advances past ordinary characters, and after a doubled quote past
                            // its second quote, so the scan continues inside the value.
                            pos++;
                        }
                        value = row.LineText.Substring(start, pos - start);
                        // Collapses each doubled quote to a single one. An unterminated quote runs
                        // to the end of the line.
                        value = value.Replace("\"\"", "\"");
                    }
                    else
                    {
                        // Parse unquoted value
                        int start = pos;
                        // An unquoted field runs to the next ';' or to the line end; two adjacent
                        // separators give an empty string.
                        while (pos < row.LineText.Length && row.LineText[pos] != ';')
                            pos++;
                        value = row.LineText.Substring(start, pos - start);
                    }

                    // Add field to list
                    if (rows < row.Count)
                        row[rows] = value;
                    else
                        row.Add(value);
                    rows++;

                    // Eat up to and including next field separator
                    while (pos < row.LineText.Length && row.LineText[pos] != ';')
                        pos++;
                    // Steps over the separator itself. At the line end the while loop exits
                    // instead, which is why a trailing ';' yields no final empty field.
                    if (pos < row.LineText.Length)
                        pos++;
                }
                // Delete any unused items
                while (row.Count > rows)
                    row.RemoveAt(rows);

                // Return true if any columns read
                return (row.Count > 0);
            }
        }
        #endregion
    }
}
