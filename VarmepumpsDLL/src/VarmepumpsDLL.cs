using System;
using System.Runtime.InteropServices;

namespace VarmepumpsDLL
{
    /// <summary>
    /// Rotor description passed into the dimensioning. This is a value type, so assigning it copies
    /// every field, including the nested calculation constants.
    /// </summary>
    public struct Rotordata
    {
        public string storlek; //N40 eller N50
        public string diametertyp;
        public string typ; //ex Aluminium
        public string struktur; //ex 2,8,9 eller 11
        public double d_rotor; //Diameter rotor
        public double d_nav; //Diameter axelvag
        public double C_tryckfall; //Anpassad efter uppmätt tryckfall
        public double C_verkningsgrad; //Anpassad efter uppmätt temperaturverkningsgrad
        /// <summary>
        /// Nested by value: copying a Rotordata also copies these constants, so an edit to one copy
        /// never reaches another.
        /// </summary>
        public Rotorberakningsdata Berakningsdata;
        //Korrektionsfaktorer för renblasning och lackage
        public bool renblasningsflode; //Ja eller Nej
        public bool lackageflode; //Ja eller Nej
        //Mellanvallshojd
        public bool steglos_vallhojd; //Anger ifall möjligt att variera mellanvallshöjden
        /// <summary>
        /// This wall height is separate from Berakningsdata.h_vag. The entry method only sets this
        /// one, from the caller's h_vag.
        /// </summary>
        public double h_vag; //Mellanvallshöjd vid sista varmepumpsberakningen
    }
    /// <summary>
    /// Constants for the heat transfer and pressure drop calculations. The _2, _1 and _0 suffixes
    /// group three constants per quantity.
    /// </summary>
    public struct Rotorberakningsdata
    {
        public double h_vag;
        public double t_folie; //Folietjocklek [m]
        public double b_veckad_plat; //Bredd på veckning [m]
        public double b_slatplat; //Bredd på slatt [m]
        public double n_veckning; //Antal vikningar rotorbeklädnad
        public double C_h_2; //Konst värmeväxlingsberäkning [/]
        public double C_h_1; //Konst värmeväxlingsberäkning [/]
        public double C_h_0; //Konst värmeväxlingsberäkning [/]
        public double C_alpha_2; //Konst värmeväxlingsberäkning [/]
        public double C_alpha_1; //Konst värmeväxlingsberäkning [/]
        public double C_alpha_0; //Konst värmeväxlingsberäkning [/]
        public double C_Delta_p_2; //Konst tryckfallsberäkning [/]
        public double C_Delta_p_1; //Konst tryckfallsberäkning [/]
        public double C_Delta_p_0; //Konst tryckfallsberäkning [/]
        public double C_renblasningsflode; //Konst renblåsningsflödberäkning [/]
        public double C_lackageflode; //Konst lackageflödberäkning [/]
        public double C_tryckfall_hygro;
    }

    /// <summary>
    /// Rotor input and result set stored per iteration. Rotorresultat is the one the COM entry
    /// point reads back for pressure drops, efficiencies and the rotor version.
    /// </summary>
    public struct Rotorberakning
    {
        public Rotordata Rotor_1;
        public Rotordata Rotor_2;
        public Rotorberakningsresultat Rotorresultat;
        public Rotorberakningsresultat Rotorresultat_1;
        public Rotorberakningsresultat Rotorresultat_2;
    }

    /// <summary>
    /// Air state at one point in the unit. V_rho_12 is the flow at the 20 degree reference density,
    /// which is also the form the caller passes flows in.
    /// </summary>
    public struct Luft
    {
        public double T; //Luftens temperatur [/C]
        public double x_mattad_luft; //Mättningstemperatur [kg/kg]
        public double x; //Luftens fukthalt [kg/kg]
        public double Delta_x; //Luftens *förändring av* fukthalt [kg/kg]
        public double RH; //Luftens relativa fuktighet [%]
        public double h; //Luftens entalpi [kJ/kg]
        public double rho; //Luftens densitet [kg/m3]
        public double m; //Luftens massflöde [kg/s]
        public double m_torr; //Torr luft, massflöde [kg/s]
        public double V; //Luftens luftflöde [m3/s]
        public double V_rho_12; //Luftflöde omräknat till 20 grader [m3/s]
    }

    /// <summary>
    /// Extract air state after the rotor. It also holds the leakage and purge flows that pass the
    /// rotor matrix, both as reference volume flow and as mass flow.
    /// </summary>
    public struct Franluft_nedstroms_rotor
    {
        public double T; //Luftens temperatur [/C]
        public double RH; //Luftens relativa fuktighet [%]
        public double x; //Luftens fukthalt [kg/kg]
        public double rho; //Luftens densitet [kg/m3]
        public double h; //Luftens entalpi [kJ/kg]
        public double m; //Luftens massflöde [kg/s]
        public double m_torr; //Torr luft [kg/s]
        public double V; //Luftens luftflöde [m3/s]
        public double V_lackageflode_rho_12; //Lackageflöde omräknat till 20 grader [m3/s]
        public double V_renblasningsflode_rho_12; //Renblåsningsflöde omräknat till 20 grader [m3/s]
        public double m_lackageflode; //Luft som försöker förbigå rotor [kg/s]
        public double m_renblasningsflode; //Luft som försöker förbigå rotor [kg/s]
        public double m_lackageflode_torr; //Torr luft som försöker förbigå rotor [kg/s]
        public double m_renblasningsflode_torr; //Torr luft som försöker förbigå rotor [kg/s]
        public double m_vatten_hygro; //Vatten som försöker förbigå rotor om endast hygroskopisk kond [kg/s]
    }
    
    /// <summary>
    /// One entry per iteration of the dimensioning loop. The entry method reads every output from
    /// the entry at index i_loop-1, so that entry must hold the final state.
    /// </summary>
    public struct Enskild_iteration //Resultat från enskilda iterationer (F4) Åtgärdsloopen
    {
        //Delverktygsinformation
        public double n_avbrott; //Aktuellt avbrott i åtgärdsloopen
        public double n_kompressoravbrott; //Aktuellt kompressoravbrott i åtgärdsloopen
        public double n_kompressoravbrott_Krets_1; //Aktuellt kompressoravbrott i åtgärdsloopen Krets 1
        public double n_hygrorotoravbrott; //Aktuellt hygroskopisk rotoravbrott i åtgärdsloopen
        public double n_energiavbrott; //Aktuellt verkningsgradsavbrott i åtgärdsloopen
        public double T_tilluft_exklusive_el; //Aktuell ungefärlig tilluftstemperatur exklusive eventuellt elbatteri, eftersom avluftens temperatur approximeras.
        public double eta_temperatur_total_tilluft; //Verkningsgrad och åtgärdsloopen för hygroskopisk rotor tilluft
        public double eta_temperatur_total_franluft; //Verkningsgrad och åtgärdsloopen för hygroskopisk rotor franluft
        public double P_kyla_latent;
        public double P_kyla_sensibel;
        public double P_kyla_intern_last;
        public double P_elbatteri; //Effekt elbatteri
        public double V_vatten; //Vatteninnehåll i hygroskopisk rotor
        //Resultat
        public bool varmepump; //Anger om värme-/kondensor arbetar
        public double Q_varme_tilluft;
        public double Q_varme_franluft;
        public double COP_total; //COP värde för värme och kyla
        /// <summary>
        /// Only the full variant writes this, on the final entry after the iteration. The COM entry
        /// point returns its version separately.
        /// </summary>
        public string version;
        /// <summary>
        /// Error code of the iteration. The COM entry point returns the value from the iteration
        /// call, not this field.
        /// </summary>
        public int error; //Felrapportering eventuellt utanför vårt problemområde.
        public double T_Krets_1; //Hjälpparametrar inför beslutet 1-kretsdrift
        public double T_Krets_2; //Hjälpparametrar inför beslutet 2-kretsdrift
        public double T_Krets_3; //Hjälpparametrar inför beslutet 3-kretsdrift
        public Luft Uteluftsdata; //Uteluft (F8)
        public Batteriberakning_indata Forangardata; //Förångare (F11)
        public Luft Forangardata_rotor;
        public Luft Elbatteridata; //Elvärme (F14)
        public Luft Tilluftsdata_onskad; //Data tilluft i inventering innan slutanpassning P_el Elvärme avrundning (F16)
        public Luft Tilluftsdata_erhallen; //Erhållen luft från rotor efter slutanpassning P_el Elvärme avrundning (F19)
        public Luft Franluftsdata; //Franluft (F10)
        public Luft Franluft_uppstroms_rotor_data; //Franluft (F10)
        public Batteriberakning_indata Kondensordata; //Kondensor (F15)
        public Luft Kondensordata_rotor;
        public Franluft_nedstroms_rotor Franluft_nedstroms_rotor_data; //Franluft efter rotor (F20)
        public Luft Avluftsdata;
        public Kompressorberakning_resultat Kompressordata; //Kompressorberäkning (F17)
        public Hetgasberakning_resultat Hetgasdata;
        public Rotorberakning Rotordata; //Rotorresultat (F18)
    }
    
    public struct Hetgasberakning_indata
    {
        public double T_forangning;
        public double T_kondensering;
        public double P_kyla;
        public double P_el;
    }

    /// <summary>
    /// Hot gas input for each of up to three circuits, matching the three Kompressor slots.
    /// </summary>
    public struct Hetgasberakningsindata
    {
        public Hetgasberakning_indata Krets_1;
        public Hetgasberakning_indata Krets_2;
        public Hetgasberakning_indata Krets_3;
    }
    
    public struct Hetgasberakning_resultat
    {
        public double Delta_T_hetgasoverhettning_Krets_1;
        public double Delta_T_hetgasoverhettning_Krets_2;
        public double Delta_T_hetgasoverhettning_Krets_3;
    }

    /// <summary>
    /// Compressor input that the iteration fills in. Callers pass a default value, so every field
    /// starts at zero or null.
    /// </summary>
    public struct Kompressorberakning_indata //Indata som beräkningsprogrammet *fylls i av program*
    {
        public double P_kyla_onskad; //Kylaneffektsinventeringens önskade effekt
        public double P_kyla_onskad_Krets_1;
        public double P_varme_erhallen_Krets_1;
        public double T_forangning; //Temp beräknat i Batteriprogram
        public double T_forangning_Krets_1; //Temp beräknat i Batteriprogram
        public double T_forangning_Krets_2; //Temp beräknat i Batteriprogram
        public double T_forangning_Krets_3; //Temp beräknat i Batteriprogram
        public double T_kondensering; //Temp beräknat i Batteriprogram
        public double T_kondensering_Krets_1; //Temp beräknat i Batteriprogram
        public double T_kondensering_Krets_2; //Temp beräknat i Batteriprogram
        public double T_kondensering_Krets_3; //Temp beräknat i Batteriprogram
        /// <summary>
        /// Circuit fields beyond this count are not meaningful; only Krets_1 to Krets_3 exist.
        /// </summary>
        public int n_kretsar; //Maxantalet kretsar för varmepumpen
        public int n_aktiva_kretsar; //Antal aktiva kretsar
        public bool Krets_1_forcerad; //Anger anpassande till krets 1 eller ej.
        public Kompressor Krets_1;
        public Kompressor Krets_2;
        public Kompressor Krets_3;
    }

    /// <summary>
    /// Compressor result. f_max and f_min returned to the COM caller are taken from Krets_1 only,
    /// even when more circuits are active.
    /// </summary>
    public struct Kompressorberakning_resultat
    {
        public double f;
        public double n_kompressorutnyttjande;
        public int n_aktiva_kretsar; //Antal aktiva kretsar
        public int n_onskat_antal_kretsar; //Önskat antal kretsar
        public double P_kyla; //Erhållen effekt
        public double P_kyla_Krets_1; //Erhållen effekt
        public double P_kyla_Krets_2; //Erhållen effekt
        public double P_kyla_Krets_3; //Erhållen effekt
        public double P_varme; //Erhållen effekt
        public double P_varme_Krets_1; //Erhållen effekt
        public double P_varme_Krets_2; //Erhållen effekt
        public double P_varme_Krets_3; //Erhållen effekt
        public double P_el; //Erhållen effekt
        public double P_el_inklusive_elbatteri; //Erhållen effekt
        public double P_el_Krets_1; //Erhållen effekt
        public double P_el_Krets_2; //Erhållen effekt
        public double P_el_Krets_3; //Erhållen effekt
        public double COP_kyla; //Erhållet COP-värde
        public double COP_kyla_inklusive_elbatteri; //Erhållet COP-värde
        public double COP_kyla_Krets_1; //Erhållet COP-värde
        public double COP_kyla_Krets_2; //Erhållet COP-värde
        public double COP_kyla_Krets_3; //Erhållet COP-värde
        public double COP_varme; //Erhållet COP-värde
        public double COP_varme_inklusive_elbatteri; //Erhållet COP-värde
        public double COP_varme_Krets_1; //Erhållet COP-värde
        public double COP_varme_Krets_2; //Erhållet COP-värde
        public double COP_varme_Krets_3; //Erhållet COP-värde
        public Kompressor Krets_1;
        public Kompressor Krets_2;
        public Kompressor Krets_3;
    }



    public struct Interpolationsvarde
    {
        public double interpolerad;
        public double undre;
        public double ovre;
    }
    /// <summary>
    /// These fields have no access modifier, so they are private and cannot be set outside this
    /// struct.
    /// </summary>
    public struct Interpolationsvarden
    {
        Interpolationsvarde kolumn_1;
        Interpolationsvarde kolumn_2;
    }

    /// <summary>
    /// Compressor description. Kompressordata is a reference-type array, so copying this struct
    /// shares the array instead of duplicating it.
    /// </summary>
    public struct Kompressor
    {
        public string typ;
        //Kompressorns maxfrekvens och minfrekvens
        public double f_max; //Maximal frekvens för kompressorn
        public double f_max_aggregat; //Maximal frekvens kompressorn går på i aggregatet
        public double f_min; //Minimal frekvens kompressorn går på i aggregatet
        public double f_interpolation_1;
        public double f_interpolation_2;
        public double P_kyla_max;
        public double P_kyla_min;
        public double P_kyla_interpolation_1;
        public double P_kyla_interpolation_2;
        public double COP_kyla_max;
        public double COP_kyla_min;
        public double COP_kyla_interpolation_1;
        public double COP_kyla_interpolation_2;
        /// <summary>
        /// String table, so any numeric use of it needs parsing.
        /// </summary>
        public string[,] Kompressordata; //Vektor för kompressordata 
    }

    public struct Batteriindata
    {
        public CoilData CoilData_input;
        public DesignData DesignData_input;
        public AirData2 AirData_input;
        public FluidData FluidData_input;
        public string vo_code;
        public string vo_fluidName;
    }
    /// <summary>
    /// Input and result for one coil run. kondensorberakning selects condenser instead of
    /// evaporator use, and the same struct serves both Forangardata and Kondensordata.
    /// </summary>
    public struct Batteriberakning_indata
    {
        //Indata som används vid verktyget Förångare - varmepump
        public bool kondensorberakning;
        public string batterikod;
        public double T; //Luftens temperatur [/C]
        public double RH; //Luftens relativa fuktighet [%]
        public double x; //Luftens fukthalt [kg/kg]
        public double x_mattad; //Luftens mättande/yttersta fukthalt [kg/kg]
        public double rho; //Luftens densitet [kg/m3]
        public double h; //Luftens entalpi [kJ/kg]
        public double m; //Luftens massflöde [kg/s]
        public double m_torr; //m_torr Torr luft, massflöde [kg/s]
        public double V; //Luftens luftflöde [m3/s]
        public double V_rho_12; //Luftflöde omräknat till 20 grader [m3/s]
        public double T_forangning; //Temperatur förångning
        public double T_forangning_Krets_1;
        public double T_forangning_Krets_2;
        public double T_forangning_Krets_3;
        public double T_kondensering; //Temperatur kondensering
        public double T_kondensering_Krets_1;
        public double T_kondensering_Krets_2;
        public double T_kondensering_Krets_3;
        public double Delta_T_hetgasoverhettning; //Temperaturdifferens, hetgasens överhettning
        public double Delta_T_hetgasoverhettning_Krets_1;
        public double Delta_T_hetgasoverhettning_Krets_2;
        public double Delta_T_hetgasoverhettning_Krets_3;
        public double Delta_T_overhettning; //Temperaturdifferens, gasens överhettning
        public double Delta_T_underkylning; //Temperaturdifferens, gasens underkylning
        public double P_onskad; //Av användaren önskat effekt
        public double P_erhallen; //Erhållet värde
        public bool vaxel; //Används ej
        public double P_min_Krets_1; //Effekt hos minsta växel/minsta effekt
        public double P_max_Krets_1; //Effekten för första förångarväxeln för kondensorer och förångare med flera växlar/kretsar
        public double P_max_Krets_2;
        public double P_max_Krets_3;
        public string losenord; //RE-losenord
        //Här lagras alla indata för samtliga ev. aktiva kretsar
        public Batteriberakningssammanstallning Batterisammanstallning;
    }
    /// <summary>
    /// Per-circuit coil results plus the totals. The entry method reads evaporator and condenser
    /// power and temperatures from Totalt.
    /// </summary>
    public struct Batteriberakningssammanstallning
    {
        //Hit hamnar alla resultat angående batteriberakningen
        public Batteriiterationsresultat Totalt;
        public Batteriiterationsresultat Samtliga_kretsar;
        public Batteriiterationsresultat Krets_1;
        public Batteriiterationsresultat Krets_2;
        public Batteriiterationsresultat Krets_3;
        public int n_aktiva_kretsar; //Antal aktiva kretsar vid förångar/kondensorberäkning
    }
    /// <summary>
    /// Complete input to the dimensioning. The COM entry point fills only part of it; every field
    /// it leaves alone keeps its default, zero, false or null.
    /// </summary>
    public struct Indata
    {
        //Inmatat aggregat
        public string aggregat; //Inmatat aggregat (namn i fliken Data_aggregat)
        public string kondensorplacering; //ACR/ACU, anger kondensorns placering
        public Rotordata Rotor; //Rotordata i sammanhang med varmepumpsberäkning
        public int n_kretsar; //Maxantalet kretsar för varmepumpen
        //Komponenter som är monterade i varmepumpen
        public string Forangare; //Eventuell förångare är monterad
        public string Forangare_1; //Eventuell förångare är monterad
        public string Forangare_2; //Eventuell förångare är monterad
        
        public string Forangare_3; //Eventuell förångare är monterad
        public string Kondensor;//Kondensorns modell som är monterad i varmepumpen
        public string Kondensor_1;//Kondensorns modell som är monterad i varmepumpen
        public string Kondensor_2;//Kondensorns modell som är monterad i varmepumpen
        
        public string Kondensor_3;//Kondensorns modell som är monterad i varmepumpen

        //Kompressorer i respektive krets
        public Kompressor Krets_1;
        public Kompressor Krets_2;
        public Kompressor Krets_3;

        public double n_ror_Forangare; //Antal rör i förångaren
        public double n_ror_Forangare_1; //Antal rör i förångaren
        public double n_ror_Forangare_2; //Antal rör i förångaren
        
        public double n_ror_Forangare_3; //Antal rör i förångaren
        public double n_ror_Kondensor; //Kondensorn
        public double n_ror_Kondensor_1; //Kondensorn
        public double n_ror_Kondensor_2; //Kondensorn
        
        public double n_ror_Kondensor_3; //Kondensorn


        //Luft innan förångaren = tilluft före förångare
        public double V_tilluft_rho_12; //Luftflöde  [m3/s] innan förångare

        //Uteluft
        public double T_tilluft; //Lufttemperatur [oC] innan förångare
        public double T_ute; //Lufttemperatur uteluft [oC]
        public double RH_ute; //Relativ fuktighet uteluft [%]
        public double x_ute; //Fukthalt uteluft [kg/kg]
        //Franluft
        public double V_franluft_rho_12; //Luftflöde [m3/s] som går förbi kondensorn
        public double T_franluft; //Lufttemperatur franluft [oC]
        public double RH_franluft; //Relativ fuktighet franluft [%]
        //Avkylning av luften i förångaren för kondensation
        public double Delta_x_franluft; //Kg kondens/kg luft
        public double h_avdunstning; //Avdunstningsentalpi för vatten
        public double rho_vatten; //Vattnets densitet
        //Förångare
        public double n_forangning;
        public double n_kompressorreduktion; //kW/kW bestämmer kompressorreduktionsfaktorn
        public double eta_kompressor; //Kompressorns verkningsgrad
        public double T_forangning_start; //Förångningstemperatur
        public double T_forangning_min; //Förångningstemperaturen minvärde
        public double T_forangning_max; //Förångningstemperaturen maxvärde
        public double Delta_T_forangning; //Steghöjning förångartemp
        public double T_nedstroms_kondensor_start_ACU;
        public double T_nedstroms_kondensor_start_ACR; //Startvärde kondensortemperatur, T_nedstroms är kondensorlufttemperaturen efter kondensorn
        public double T_nedstroms_forangare_min_varmepump; //Min temperatur efter förångaren.
        //Kondensor
        public double T_kondensering_start; //Kondenseringstemperatur
        public double T_kondensering_max; //Kondenseringstemperaturen maxvärde
        public double Delta_T_kondensering_max;
        public double Delta_COP;
        public double Delta_T_kondensering_forangning_min; //Differens temperaturer
        public double Delta_T_hetgasoverhettning_start; //Överhettningen av luften
        public double Delta_T_hetgasoverhettning_min; //Överhettningen av luften i kondensorn
        public double Delta_T_overhettning; //Överhettningsgrad i sugledningen
        public double Delta_T_underkylning; //I vätskeledningen
        //Beräkning
        public bool standardparametrar;
        /// <summary>
        /// The iteration may change the criteria and iteration limits, for example when
        /// standardparametrar is set. The entry method copies them back to the caller's ref
        /// arguments.
        /// </summary>
        public double n_avbrottskriterie; //Avbrottskriterie för användarens anpassat (effekt_kyla) alternativt för verkningsgrad
        public double n_kompressoravbrottskriterie; //Avbrottskriterie för anpassningen av (effekt_kyla) som dimensioneras för
        public double n_kompressoravbrottskriterie_Krets_1; //Avbrottskriterie för anpassningen av (effekt_kyla) som dimensioneras för
        public double n_hygrorotoravbrottskriterie; //Avbrottskriterie för anpassningen av hygroskopisk rotor
        public double n_energiavbrottskriterie; //Avbrottskriterie för anpassningen av verkningsgradsberakning
        //Iterationsverktyget
        public int n_antal_iterationer_min; //Antal iterationer som utförs oavsett inmatat avbrottsvillkor
        public int n_antal_iterationer_max; //Max antal iterationer
        //Elvarme
        public double P_elbatteri_max; //Effektvärde elbatteriet
        public double T_elvarme_max; //Max erhållen temperatur i elvärmaren.
        //Värmepump
        public bool elvarme; //Anger om elvärme förekommer
        public bool rotordrift; //Anger om hygrorotor ska verka
        //Verktyg
        public bool mineffektsberakning; //Anger om värmepumpens minsta effektberäkning ska ske
        public double n_forangarreduktion;
        public double n_kondensorreduktion;
        public string losenord; //RE-losenord
        public string katalog; //Katalog
        public double[,] mattad_vatska;
        public double[,] overhettad_gas;
        public bool MasterSelection;
        public double Delta_T_sakerhet;
        //Styrning
        public double Delta_COP_vevhusvarmlage_startfrekvens; //COP-differens till vevhusvärmning på startfrekvens
        public double f_vevhusvarmarlage_start; //Startfrekvens vevhusvärmare
        public double f_vevhusvarmarlage_stopp; //Aktiv värmning av vevhus
    }

    /// <summary>
    /// COM class. With ClassInterfaceType.None only IVarmepumpsDLL is exposed, so callers see
    /// exactly that interface. The Guid and ProgId identify the class in the registry and must stay
    /// fixed, or registered clients stop finding it.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("8f877f89-2fff-4402-bc7a-8f3ecec0f71e")]
    [ProgId("Varmepumpsdimensionering.VarmepumpsDLL")]
    [ComDefaultInterface(typeof(IVarmepumpsDLL))]
    public class VarmepumpsDLL : IVarmepumpsDLL
    {
        //ROTOR
        public int varmepumpsDLL(
            //Indata berakning
            string losenord_RE_Calc,
            string katalognamn,
            string aggregat,
            bool MasterSelection,
            bool mineffektsberakning,
            bool rotordrift,
            bool elvarme,
            double d_rotor,
            double d_nav,
            double h_vag,
            string typ,
            string struktur,
            double C_tryckfall,
            double C_verkningsgrad,
            bool steglos_vallhojd,
            bool lackageflode,
            bool renblasningsflode,
            double V_tilluft_rho_12,
            double V_franluft_rho_12,
            double T_ute,
            double RH_ute,
            double T_tilluft_onskad,
            double T_franluft,
            double RH_franluft,
            //Proceduriell berakning
            bool standardparametrar,
            ref double n_avbrottskriterie,
            ref double n_kompressoravbrottskriterie,
            ref double n_kompressoravbrottskriterie_Krets_1,
            ref double n_hygrorotoravbrottskriterie,
            ref double n_energiavbrottskriterie,
            ref int n_antal_iterationer_max,
            ref int n_antal_iterationer_min,
            //Outdata varmepumpsberakningen
            ref double T_avluft, //F8
            ref double RH_avluft,
            ref double V_avluft_rho_12,
            ref double T_franluft_uppstroms_rotor, //F11 temp efter evaporator
            ref double RH_franluft_uppstroms_rotor,
            ref double P_kyla_forangare,
            ref double P_kyla_latent,
            ref double P_kyla_sensibel,
            ref double T_forangning,
            ref double V_kondensvatten,
            ref double P_kyla_kompressor, //F16
            ref double P_varme_kompressor, //F16
            ref double P_el_kompressor, //F16
            ref double COP_kyla, //F16
            ref double COP_varme, //F16
            ref double COP_total, //F16 Här är total energiåtervinningsfaktor innefattande både COP och den utvunna värmen ur rotorn.
            ref double f, //Nuvarande frekvens
            ref double f_max,
            ref double f_min,
            ref double n_kompressorutnyttjande,
            ref int n_aktiva_kretsar, //F16
            ref double T_uppstroms_elbatteri, //F12
            ref double RH_uppstroms_elbatteri,
            ref double T_uppstroms_kondensor, //F13
            ref double RH_uppstroms_kondensor,
            ref double P_varme_kondensor,
            ref double T_kondensering,
            ref double Delta_T_hetgasoverhettning,
            ref double T_tilluft_erhallen, //F19
            ref double RH_tilluft,
            ref double Delta_p_tilluft,
            ref double Delta_p_franluft, //F18
            ref double eta_temperatur_tilluft,
            ref double eta_temperatur_franluft,
            ref double V_renblasning_rho_12,
            ref double V_lackage_rho_12,
            ref double eta_total_exklusive_kompressorel_tilluft, //F18
            ref double eta_total_exklusive_kompressorel_franluft, //F18
            ref double Q_tilluft_exklusive_lackage_och_renblasningsflode,
            ref double Q_franluft_exklusive_lackage_och_renblasningsflode, //F18
            ref double P_elbatteri,
            ref double P_elbatteri_max,
            ref double T_avluft_exklusive_lackage_och_renblasningsfloden,

            ref double n_avbrott_erhallen,
            ref double n_kompressoravbrott_erhallen,
            ref double n_kompressoravbrott_Krets_1_erhallen,
            ref double n_hygrorotoravbrott_erhallen,
            ref double n_energiavbrott_erhallen,
            ref int n_iterationer_erhallen,

            ref int error,
            ref string version_varmepumpsDLL,
            ref string version_rotorDLL)
            {
                // A fresh Indata for each call, so no state carries over between COM calls on the
                // same object.
                Indata Data = new Indata();
                // Starts zeroed. The iteration fills it in through the ref argument.
                Kompressorberakning_indata Kompressorberakningsindata = default(Kompressorberakning_indata);
                // One-element starting array. The iteration receives it by ref and may replace it
                // with a longer one, so read results only after the call returns.
                Enskild_iteration[] kylberakning_resultat = new Enskild_iteration[1];
                Varmepump Varmepumpsberaking_instans = new Varmepump();
                int i_loop = 0; //Index
                int j_loop = 0; //Index
                // The argument 1 is passed as given. Only varmepumpsprogram is read from this
                // object.
                version Versionshantering = new version(1);

                Data.standardparametrar = standardparametrar;
                Data.losenord = losenord_RE_Calc;
                Data.katalog = katalognamn;
                // Cleared up front, then overwritten by the iteration's return value.
                error = 0;

                Data.aggregat = aggregat;
                Data.MasterSelection = MasterSelection;
                Data.mineffektsberakning = mineffektsberakning;

                Data.rotordrift = rotordrift;

                // Only these rotor fields are copied from the arguments. Size, diameter type and
                // the calculation constants keep their default values.
                Data.Rotor.typ = typ;
                Data.Rotor.struktur = struktur;
                Data.Rotor.C_tryckfall = C_tryckfall;
                Data.Rotor.C_verkningsgrad = C_verkningsgrad;
                Data.Rotor.renblasningsflode = renblasningsflode;
                Data.Rotor.lackageflode = lackageflode;
                Data.Rotor.steglos_vallhojd = steglos_vallhojd;
                Data.Rotor.h_vag = h_vag;
                Data.Rotor.d_rotor = d_rotor;
                Data.Rotor.d_nav = d_nav;

                Data.elvarme = elvarme;

                Data.V_tilluft_rho_12 = V_tilluft_rho_12; //Luftflöde omräknat till 20 grader [m3/s]
                Data.V_franluft_rho_12 = V_franluft_rho_12; //Luftflöde omräknat till 20 grader [m3/s]
                Data.T_ute = T_ute; //Uteluftstemperatur [C]
                Data.RH_ute = RH_ute; //Uteluftens relativa fuktighet [%]            
                // The wanted supply air temperature is stored in T_tilluft, the field the
                // iteration reads as the supply temperature.
                Data.T_tilluft = T_tilluft_onskad; //Önskad tilluftstemperatur [C]
                Data.T_franluft = T_franluft; //Franluftens temperatur [C]
                Data.RH_franluft = RH_franluft; //Franluftens fuktighet [%]


                // Criteria and limits go in through ref arguments so the caller can both set them
                // and read back any values the iteration adjusts.
                Data.n_avbrottskriterie = n_avbrottskriterie;
                Data.n_kompressoravbrottskriterie = n_kompressoravbrottskriterie;
                Data.n_kompressoravbrottskriterie_Krets_1 = n_kompressoravbrottskriterie_Krets_1;
                Data.n_hygrorotoravbrottskriterie = n_hygrorotoravbrottskriterie;
                Data.n_energiavbrottskriterie = n_energiavbrottskriterie;
                Data.n_antal_iterationer_max = n_antal_iterationer_max;
                Data.n_antal_iterationer_min = n_antal_iterationer_min;
                // Runs the whole dimensioning. On return, i_loop must be at least 1, because every
                // output below is read at index i_loop-1. With i_loop at 0 the first read throws
                // IndexOutOfRangeException.
                error = Varmepumpsberaking_instans.Varmepumpsdimensionering_global_iteration(
                    ref Data,
                    ref Kompressorberakningsindata,
                    ref kylberakning_resultat,
                    ref i_loop,
                    ref j_loop);

                //Tilldela utparametrarna sina värden
                n_avbrottskriterie = Data.n_avbrottskriterie;
                n_kompressoravbrottskriterie = Data.n_kompressoravbrottskriterie;
                n_kompressoravbrottskriterie_Krets_1 = Data.n_kompressoravbrottskriterie_Krets_1;
                n_hygrorotoravbrottskriterie = Data.n_hygrorotoravbrottskriterie;
                n_energiavbrottskriterie = Data.n_energiavbrottskriterie;
                n_antal_iterationer_max = Data.n_antal_iterationer_max;
                n_antal_iterationer_min = Data.n_antal_iterationer_min;
                
                //Outdata varmepumpsberakningen
                T_avluft = kylberakning_resultat[i_loop-1].Avluftsdata.T; //F8
                RH_avluft = kylberakning_resultat[i_loop-1].Avluftsdata.RH; //F8
                V_avluft_rho_12 = kylberakning_resultat[i_loop-1].Avluftsdata.V_rho_12; //F8

                T_franluft_uppstroms_rotor = kylberakning_resultat[i_loop-1].Franluft_uppstroms_rotor_data.T; //F11
                RH_franluft_uppstroms_rotor = kylberakning_resultat[i_loop-1].Franluft_uppstroms_rotor_data.RH; //F11
                // Evaporator power is the total over all circuits, read from Totalt.
                P_kyla_forangare = kylberakning_resultat[i_loop-1].Forangardata.Batterisammanstallning.Totalt.P_batteri;
                P_kyla_latent = kylberakning_resultat[i_loop-1].P_kyla_latent;
                P_kyla_sensibel = kylberakning_resultat[i_loop-1].P_kyla_sensibel;
                T_forangning = kylberakning_resultat[i_loop-1].Forangardata.Batterisammanstallning.Totalt.T_forangning;
                V_kondensvatten = kylberakning_resultat[i_loop-1].V_vatten;

                P_kyla_kompressor = kylberakning_resultat[i_loop-1].Kompressordata.P_kyla; //F16
                P_varme_kompressor = kylberakning_resultat[i_loop-1].Kompressordata.P_varme;  //F16
                P_el_kompressor = kylberakning_resultat[i_loop-1].Kompressordata.P_el;  //F16
                COP_kyla = kylberakning_resultat[i_loop-1].Kompressordata.COP_kyla;  //F16
                COP_varme = kylberakning_resultat[i_loop-1].Kompressordata.COP_varme;  //F16
                COP_total = kylberakning_resultat[i_loop-1].COP_total; //F16
                f = kylberakning_resultat[i_loop-1].Kompressordata.f;
                // The maximum frequency is the limit inside the unit, not the compressor's own
                // f_max.
                f_max = kylberakning_resultat[i_loop-1].Kompressordata.Krets_1.f_max_aggregat;
                f_min = kylberakning_resultat[i_loop-1].Kompressordata.Krets_1.f_min;
                n_kompressorutnyttjande = kylberakning_resultat[i_loop-1].Kompressordata.n_kompressorutnyttjande;
                n_aktiva_kretsar = kylberakning_resultat[i_loop-1].Kompressordata.n_aktiva_kretsar;

                T_uppstroms_elbatteri = kylberakning_resultat[i_loop-1].Elbatteridata.T;
                RH_uppstroms_elbatteri = kylberakning_resultat[i_loop-1].Elbatteridata.RH;

                T_uppstroms_kondensor = kylberakning_resultat[i_loop-1].Kondensordata.T; //F13
                RH_uppstroms_kondensor = kylberakning_resultat[i_loop-1].Kondensordata.RH; //F13
                // Condenser power is read from the coil totals, while P_varme_kompressor comes
                // from the compressor result. The two can differ.
                P_varme_kondensor = kylberakning_resultat[i_loop-1].Kondensordata.Batterisammanstallning.Totalt.P_batteri;
                T_kondensering = kylberakning_resultat[i_loop-1].Kondensordata.Batterisammanstallning.Totalt.T_kondensering;
                Delta_T_hetgasoverhettning = kylberakning_resultat[i_loop-1].Kondensordata.Batterisammanstallning.Totalt.Delta_T_hetgasoverhettning;

                T_tilluft_erhallen = kylberakning_resultat[i_loop-1].Tilluftsdata_erhallen.T; //F19
                RH_tilluft = kylberakning_resultat[i_loop-1].Tilluftsdata_erhallen.RH; //F19

                Delta_p_tilluft = kylberakning_resultat[i_loop-1].Rotordata.Rotorresultat.Delta_p_tilluft;
                Delta_p_franluft = kylberakning_resultat[i_loop-1].Rotordata.Rotorresultat.Delta_p_franluft;
                eta_temperatur_tilluft = kylberakning_resultat[i_loop-1].Rotordata.Rotorresultat.eta_temperatur_tilluft;
                eta_temperatur_franluft = kylberakning_resultat[i_loop-1].Rotordata.Rotorresultat.eta_temperatur_franluft;
                V_renblasning_rho_12 = kylberakning_resultat[i_loop-1].Rotordata.Rotorresultat.V_renblasning_rho_12;
                V_lackage_rho_12 = kylberakning_resultat[i_loop-1].Rotordata.Rotorresultat.V_lackage_rho_12;
                // Total efficiency reported alongside the rotor efficiency. It is taken from the
                // iteration entry, not from the rotor result.
                eta_total_exklusive_kompressorel_tilluft = kylberakning_resultat[i_loop-1].eta_temperatur_total_tilluft; //F19 Total totalverkningsgraden för tilluften
                eta_total_exklusive_kompressorel_franluft = kylberakning_resultat[i_loop-1].eta_temperatur_total_franluft; //F19 Total totalverkningsgraden för franluften
                Q_tilluft_exklusive_lackage_och_renblasningsflode = kylberakning_resultat[i_loop-1].Rotordata.Rotorresultat.Q_tilluft_exklusive_lackageflode_och_renblasningsflode; //F19 Tilluftsflöde från rotorn korrigerad med luftflödesandelarna läckage och renblåsning
                Q_franluft_exklusive_lackage_och_renblasningsflode = kylberakning_resultat[i_loop-1].Rotordata.Rotorresultat.Q_franluft_exklusive_lackageflode_och_renblasningsflode;

                P_elbatteri = kylberakning_resultat[i_loop-1].P_elbatteri;
                // Taken from Data, not from the iteration entry, so it reflects the input or the
                // default the iteration set.
                P_elbatteri_max = Data.P_elbatteri_max;
                T_avluft_exklusive_lackage_och_renblasningsfloden = kylberakning_resultat[i_loop-1].Rotordata.Rotorresultat.T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode;

                n_avbrott_erhallen = kylberakning_resultat[i_loop-1].n_avbrott;
                n_kompressoravbrott_erhallen = kylberakning_resultat[i_loop-1].n_kompressoravbrott;
                n_kompressoravbrott_Krets_1_erhallen = kylberakning_resultat[i_loop-1].n_kompressoravbrott_Krets_1;
                n_hygrorotoravbrott_erhallen = kylberakning_resultat[i_loop-1].n_hygrorotoravbrott;
                n_energiavbrott_erhallen = kylberakning_resultat[i_loop-1].n_energiavbrott;
                // i_loop is the number of entries, one per iteration, so i_loop = 5 reports 5
                // iterations and reads results from index 4.
                n_iterationer_erhallen = i_loop;

                version_varmepumpsDLL = Versionshantering.varmepumpsprogram;
                // The rotor version comes from the final iteration's rotor result, so it is empty
                // or null if the iteration never filled it in.
                version_rotorDLL = kylberakning_resultat[i_loop-1].Rotordata.Rotorresultat.version;
                
                // Returns the iteration's error code. The ref error argument carries the same
                // value.
                return error;
            }
        }
        /// <summary>
        /// Entry point for .NET callers that pass the full input and result structures directly. It
        /// is not marked COM visible and has no COM interface of its own.
        /// </summary>
        public class VarmepumpsDLL_fullstandig
        {
            public int varmepumpsDLL_fullstandig(
                //Indata varmepumpsberakningen
                ref Indata Data,
                ref Kompressorberakning_indata Kompressorberakningsindata,
                //Outdata varmepumpsberakningen
                ref Enskild_iteration[] kylberakning_resultat,
                ref int i_loop,
                ref int j_loop)
            {
                Varmepump Varmepumpsberaking_instans = new Varmepump();
                int error = 0;

                version Versionshantering = new version(1);


                // Data, compressor input, the result array and both loop counters go out by ref.
                // Any changes the iteration makes are visible to the caller.
                error = Varmepumpsberaking_instans.Varmepumpsdimensionering_global_iteration(
                    ref Data,
                    ref Kompressorberakningsindata,
                    ref kylberakning_resultat,
                    ref i_loop,
                    ref j_loop);
                // Writes to index i_loop-1, so i_loop must be at least 1 after the iteration. Only
                // the last entry gets a version string.
                kylberakning_resultat[i_loop-1].version = Versionshantering.varmepumpsprogram;


                return error;
            }
        }    
}
