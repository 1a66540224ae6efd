/*
 * Builds Italian fiscal codes and answers city lookups from an Excel workbook. The constructor
 * loads the "Cities" and "Provinces" sheets of a password-protected workbook next to the assembly
 * into two lists sorted by name, and the lookup methods search those lists with linear scans.
 * CalculateTaxCode upper-cases the place code and passes every field to calcolaCodiceFiscale. That
 * method joins three surname letters from calcolaCognome, three name letters from calcolaNome, the
 * year, a month letter, the day field and the place code, then appends a check letter. The code
 * calculation is static and never reads the loaded lists, and its errors come back as the returned
 * string rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OfficeOpenXml;
using System.IO;
using System.Reflection;
namespace TaxCodeLibrary.Classes
{
    public class TaxCode
    {
        /// <summary>
        /// Only the constructor fills this list. Every lookup takes the first match in name order,
        /// so among rows with the same code, the one whose name sorts first wins.
        /// </summary>
        private List<City> listCities = new List<City>();
        private List<Province> listProvinces = new List<Province>();

        public TaxCode()
        {
            try
            {
                string codesPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // The path is built with a backslash separator, so the workbook must sit in a Data
                // folder beside the assembly.
                codesPath += "\\Data\\CommonLibrary.xlsx";


                if(!File.Exists(codesPath))
                {
                    throw new Exception("File dei comuni inesistente. Percorso passato: " + codesPath);
                }


                ExcelPackage package = new ExcelPackage(new FileInfo(codesPath), "<excel-password>");

                // Read-only, and closed once loaded, so the file is neither locked nor needs write
                // access in the install folder.
                using (FileStream codesStream = File.OpenRead(codesPath))
                    package.Load(codesStream, "<excel-password>");
                var worksheet = package.Workbook.Worksheets["Cities"];

                // Rows start at 1, so a header row with values in all four cells is read as a city
                // too. A row with an empty cell in columns 1–4 has a null Value, so ToString
                // throws and the catch skips only that row. An empty sheet leaves Dimension null,
                // which fails the whole constructor.
                for (int conta = 1; conta <= worksheet.Dimension.End.Row; conta++)
                {
                   

                    try
                    {
                        City c = new City();
                        c.Name = worksheet.Cells[conta, 1].Value.ToString().Trim().ToUpper();
                        c.IstatCode = worksheet.Cells[conta, 2].Value.ToString().Trim();
                        c.Province = worksheet.Cells[conta, 3].Value.ToString().Trim().ToUpper();
                        c.CAP = worksheet.Cells[conta, 4].Value.ToString().Trim();
                        listCities.Add(c);
                    }
                    catch
                    {

                    }

                 
                }
                // OrderBy is stable, so cities with the same name keep their sheet order, and the
                // lookups' First returns the earliest of them.
                listCities = listCities.OrderBy(c => c.Name).ToList();
              
                var provincesExcelWorksheet = package.Workbook.Worksheets["Provinces"];

                // This uses the same skip-on-error pattern as the cities loop, but reads only
                // column 1.
                for (int conta = 1; conta <= provincesExcelWorksheet.Dimension.End.Row; conta++)
                {


                    try
                    {
                        Province p = new Province();
                        p.Name = provincesExcelWorksheet.Cells[conta, 1].Value.ToString().Trim().ToUpper();
                     
                        listProvinces.Add(p);
                    }
                    catch
                    {

                    }


                }
                listProvinces = listProvinces.OrderBy(c => c.Name).ToList();
                package.Dispose();
            }
            catch(Exception e)
            {
                // Only the message is kept. Callers get a plain Exception with the original text,
                // including the missing-file message above.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// birthcommon becomes the place code at the end of the result. Any failure, such as a null
        /// argument, a bad date or a short code, returns the exception message in place of the
        /// code, so callers must tell a 16-character code from error text.
        /// </summary>
        public string CalculateTaxCode(string name, string surname,string birthday,string sex,string birthcommon)
        {

            try
            {
                birthcommon = birthcommon.ToUpper();
                return calcolaCodiceFiscale(name, surname, birthday, sex, birthcommon);
            }
            catch(Exception e)
            {
                return e.Message;
            }
        }

        private static string calcolaCodiceFiscale(string nome, string cognome, string dataDiNascita, string sesso, string codiceISTAT)
        {
            // This string is indexed by Month - 1, so March gives index 2, which is 'C'.
            string mesi_caratteri = "ABCDEHLMPRST";
            string resto_caratteri = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string CF_en = "";

            // Rows are indexed by character code: '0'–'9' (48–57) and 'A'–'Z' (65–90) fit in 100
            // rows. Column 0 serves even zero-based positions and column 1 the others. A character
            // outside those ranges reads a row left at zero, or throws if its code is 100 or more.
            int[,] corrisp_dispari = new int[100, 2];
            corrisp_dispari['A', 0] = 1; corrisp_dispari['A', 1] = 0;
            corrisp_dispari['B', 0] = 0; corrisp_dispari['B', 1] = 1;
            corrisp_dispari['C', 0] = 5; corrisp_dispari['C', 1] = 2;
            corrisp_dispari['D', 0] = 7; corrisp_dispari['D', 1] = 3;
            corrisp_dispari['E', 0] = 9; corrisp_dispari['E', 1] = 4;
            corrisp_dispari['F', 0] = 13; corrisp_dispari['F', 1] = 5;
            corrisp_dispari['G', 0] = 15; corrisp_dispari['G', 1] = 6;
            corrisp_dispari['H', 0] = 17; corrisp_dispari['H', 1] = 7;
            corrisp_dispari['I', 0] = 19; corrisp_dispari['I', 1] = 8;
            corrisp_dispari['J', 0] = 21; corrisp_dispari['J', 1] = 9;
            corrisp_dispari['K', 0] = 2; corrisp_dispari['K', 1] = 10;
            corrisp_dispari['L', 0] = 4; corrisp_dispari['L', 1] = 11;
            corrisp_dispari['M', 0] = 18; corrisp_dispari['M', 1] = 12;
            corrisp_dispari['N', 0] = 20; corrisp_dispari['N', 1] = 13;
            corrisp_dispari['O', 0] = 11; corrisp_dispari['O', 1] = 14;
            corrisp_dispari['P', 0] = 3; corrisp_dispari['P', 1] = 15;
            corrisp_dispari['Q', 0] = 6; corrisp_dispari['Q', 1] = 16;
            corrisp_dispari['R', 0] = 8; corrisp_dispari['R', 1] = 17;
            corrisp_dispari['S', 0] = 12; corrisp_dispari['S', 1] = 18;
            corrisp_dispari['T', 0] = 14; corrisp_dispari['T', 1] = 19;
            corrisp_dispari['U', 0] = 16; corrisp_dispari['U', 1] = 20;
            corrisp_dispari['V', 0] = 10; corrisp_dispari['V', 1] = 21;
            corrisp_dispari['W', 0] = 22; corrisp_dispari['W', 1] = 22;
            corrisp_dispari['X', 0] = 25; corrisp_dispari['X', 1] = 23;
            corrisp_dispari['Y', 0] = 24; corrisp_dispari['Y', 1] = 24;
            corrisp_dispari['Z', 0] = 23; corrisp_dispari['Z', 1] = 25;
            corrisp_dispari['0', 0] = 1; corrisp_dispari['0', 1] = 0;
            corrisp_dispari['1', 0] = 0; corrisp_dispari['1', 1] = 1;
            corrisp_dispari['2', 0] = 5; corrisp_dispari['2', 1] = 2;
            corrisp_dispari['3', 0] = 7; corrisp_dispari['3', 1] = 3;
            corrisp_dispari['4', 0] = 9; corrisp_dispari['4', 1] = 4;
            corrisp_dispari['5', 0] = 13; corrisp_dispari['5', 1] = 5;
            corrisp_dispari['6', 0] = 15; corrisp_dispari['6', 1] = 6;
            corrisp_dispari['7', 0] = 17; corrisp_dispari['7', 1] = 7;
            corrisp_dispari['8', 0] = 19; corrisp_dispari['8', 1] = 8;
            corrisp_dispari['9', 0] = 21; corrisp_dispari['9', 1] = 9;


            string g_cognome = cognome.ToUpper();
            string g_nome = nome.ToUpper();
            CF_en = calcolaCognome(g_cognome.Trim());
            CF_en += calcolaNome(g_nome.Trim());

            System.Globalization.DateTimeFormatInfo itDtfi = new System.Globalization.CultureInfo("it-IT").DateTimeFormat;
            DateTime data;
            // Italian format reads the day before the month, so "05/03/1985" is 5 March 1985.
            // Unparseable text throws FormatException, which CalculateTaxCode returns as its
            // message.
            data = DateTime.Parse(dataDiNascita, itDtfi);



            // This takes the last two digits of a four-digit year, so 1985 gives "85".
            CF_en += data.Year.ToString().Substring(2);

            CF_en += mesi_caratteri[data.Month - 1].ToString();
            // Only an exact upper-case "F" counts as female, and anything else takes the male
            // branch. Day + 40 always has two digits, so day 5 gives "45".
            if (sesso == "F")
            {
                CF_en += (data.Day + 40).ToString();
            }
            else
            {
                // The male day is padded to two digits, so day 5 gives "05".
                string s_giorno = data.Day.ToString();
                if (s_giorno.Length == 1)
                    s_giorno = "0" + s_giorno;

                CF_en += s_giorno;
            }

            // The code is appended unchecked. The loop below reads 15 characters and the parts
            // before this come to 11, so the code needs at least four characters or indexing
            // throws. Any characters after the fifteenth stay in the result but are not summed.
            CF_en += codiceISTAT;

            int somma = 0;
            int indice;
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();
            // Each of the first 15 characters adds its table value for its position parity.
            for (int i = 0; i <= 14; i++)
            {
                // CALCOLO LA CIFRA DI CONTROLLO
                string carattere_t = CF_en[i].ToString();
                indice = asciiEncoding.GetBytes(carattere_t)[0];
                somma += corrisp_dispari[indice, (i % 2)];
            }
            // The sum modulo 26 picks the letter: a sum of 57 gives 57 % 26 = 5, which is 'F'.
            CF_en += resto_caratteri[somma % 26].ToString();

            return CF_en;
        }

        /// <summary>
        /// Takes consonants in order of appearance, then vowels, then pads with 'X' to three
        /// letters. "ROSSI" gives R, S, S, so "RSS"; "FO" gives F, O, X, so "FOX". Characters in
        /// neither list, such as spaces or apostrophes, are skipped, and Y counts as a consonant.
        /// </summary>
        private static string calcolaCognome(string cognome)
        {

            string listVocali = "AEIOU";
            string listConsonanti = "BCDFGHJKLMNPQRSTVWXYZ";
            string tri_cognome = "";
            cognome = stripAccentate(cognome);
            int i = 0;

            // Each pass examines one character, and the length check stops the scan once three
            // letters are collected.
            while (tri_cognome.Length < 3 && i < cognome.Length)
            {
                for (int j = 0; j < listConsonanti.Length; j++)
                {
                    if (cognome[i] == listConsonanti[j])
                    {
                        tri_cognome += cognome[i].ToString();
                    }
                }
                i++;
            }

            // Vowels are rescanned from the start and only fill the places left after the
            // consonants.
            i = 0;

            while (tri_cognome.Length < 3 && i < cognome.Length)
            {
                for (int j = 0; j < listVocali.Length; j++)
                {
                    if (cognome[i] == listVocali[j])
                    {
                        tri_cognome += cognome[i].ToString();
                    }
                }
                i++;
            }

            // An empty surname ends up as "XXX".
            if (tri_cognome.Length < 3)
            {
                for (int x = tri_cognome.Length; x <= 2; x++)
                    tri_cognome += "X";
            }

            return tri_cognome;
        }

        /// <summary>
        /// Works like calcolaCognome, except that four or more consonants give the first, third and
        /// fourth. "GIANFRANCO" has G, N, F, R, so it gives "GFR". "MARIO" has only M and R, so the
        /// vowel A completes "MRA".
        /// </summary>
        private static string calcolaNome(string nome)
        {

            string vocali = "AEIOU";
            string consonanti = "BCDFGHJKLMNPQRSTVWXYZ";
            nome = stripAccentate(nome);
            int i = 0;
            string cons_nome = "";
            string last_nome = "";
            // At most four consonants are collected, which is enough to decide which rule applies.
            while (cons_nome.Length < 4 && i < nome.Length)
            {
                for (int j = 0; j < consonanti.Length; j++)
                {
                    if (nome[i] == consonanti[j])
                    {
                        cons_nome += nome[i].ToString();
                    }
                }
                i++;
            }
            if (cons_nome.Length > 3)
            {
                last_nome = cons_nome[0].ToString() + cons_nome[2].ToString() + cons_nome[3].ToString();
            }
            else
            {
                last_nome = cons_nome;
            }
            i = 0;

            while (last_nome.Length < 3 && i < nome.Length)
            {
                for (int j = 0; j < vocali.Length; j++)
                {
                    if (nome[i] == vocali[j])
                    {
                        last_nome += nome[i].ToString();
                    }
                }
                i++;
            }

            if (last_nome.Length < 3)
            {
                for (int x = last_nome.Length; x <= 2; x++) last_nome += "X";
            }

            return last_nome;
        }

        /// <summary>
        /// Replaces listed grave or acute vowels of either case with plain upper-case vowels, so
        /// "CANTÙ" becomes "CANTU". Other accented letters pass through unchanged, and the letter
        /// selection then skips them.
        /// </summary>
        private static string stripAccentate(string s)
        {
            string accented = "ÀÈÉÌÒÙàèéìòù";
            string notAccented = "AEEIOUAEEIOU";
            string newString = "";
            for (int i = 0; i < s.Length; i++)
            {
                bool isAccented = false;
                int indice = 0;
                for (int j = 0; j < accented.Length; j++)
                {
                    if (s[i] == accented[j])
                    {
                        isAccented = true;
                        indice = j;
                    }
                }
                if (isAccented)
                {
                    newString += notAccented[indice].ToString();
                }
                else
                {
                    newString += s[i].ToString();
                }
            }
            return newString;
        }




    

        /// <summary>
        /// Returns the internal list itself, so changes the caller makes to it affect later
        /// lookups.
        /// </summary>
        public List<City> GetListCities()
        {

            return this.listCities;
        }

        /// <summary>
        /// Matches the trimmed, upper-cased names exactly, so "Roma" finds nothing while "ROMA"
        /// can. With no match, First throws and the catch returns an empty string.
        /// </summary>
        public string GetProvinceFromCommon(string Common)
        {
      
            try
            {

                return this.listCities.Where(c => c.Name == Common).First().Province;
              
            }
            catch 
            {
                return "";
            }
           
         
        }

        /// <summary>
        /// Uses the same exact-name match as GetProvinceFromCommon but returns the postal code, or
        /// an empty string when nothing matches.
        /// </summary>
        public string GetCapFromCommon(string Common)
        {
       

            try
            {

                return this.listCities.Where(c => c.Name == Common).First().CAP;

            }
            catch
            {
                return "";
            }
         
        }

     


        /// <summary>
        /// Compares against the trimmed code exactly. No match gives an empty string.
        /// </summary>
        public string GetProvinceFromIstatCode(string code)
        {
          
            try
            {

                return this.listCities.Where(c => c.IstatCode == code).First().Province;

            }
            catch
            {
                return "";
            }

        }

        /// <summary>
        /// Uses the same code match as GetProvinceFromIstatCode and returns the postal code.
        /// </summary>
        public string GetCapFromIstatCode(string code)
        {
          
            try
            {

                return this.listCities.Where(c => c.IstatCode == code).First().CAP;

            }
            catch
            {
                return "";
            }
           
        }

      

        /// <summary>
        /// Returns the upper-cased name of the first city in name order with this code, or an empty
        /// string.
        /// </summary>
        public string GetCommonFromIstatCode(string code)
        {
     

            try
            {

                return this.listCities.Where(c => c.IstatCode == code).First().Name;

            }
            catch
            {
                return "";
            }
         
        }
        /// <summary>
        /// Returns the internal sorted list, not a copy.
        /// </summary>
        public List<Province> GetListProvinces()
        {

            return this.listProvinces;
        }
    }
}
