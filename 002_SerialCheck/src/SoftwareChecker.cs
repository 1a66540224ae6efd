/*
 * Keeps a license file in a MyApp subfolder of the given application path and exchanges license
 * data with a remote service. Activation through either RegisterSoftware overload sends the
 * serial, product, version, machine identifier and OS name. On an "::OK" reply it writes three
 * encrypted lines to that file and hides the folder. checkSoftwareRegistration later compares the
 * file's first line with the user's serial and, when the service is reachable, asks whether the
 * serial is still bound to this machine; any failure deletes the file. Every request field and
 * every reply passes through StringCipher with the same passphrase, and CheckForInternetConnection
 * gates each network call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.IO;
using System.Collections.Specialized;

namespace SerialCheck
{
    public class SoftwareChecker
    {
        /// <summary>
        /// Returns 1 when the license file is absent, 0 when the serial matches and the online
        /// check passes or is skipped for lack of connection, and 2 when the serial is null, empty
        /// or fails any check, in which case the file is deleted.
        /// </summary>
        public static int checkSoftwareRegistration(String ApplicationPath, String userSerial, String SoftwareName, String version)
        {
            String path = ApplicationPath;
            //Verifica la presenza del file di registrazione. In caso di assente esce. 
            if (File.Exists(path + "\\MyApp\\my.app") == false)
            {
                return 1;
            }
            if (!String.IsNullOrEmpty(userSerial))
            {
                // The file and reader are opened before the try so the catch can close them; both
                // are closed explicitly on each path inside it, before the file is deleted or the
                // method returns.
                FileStream file = File.OpenRead(path + "\\MyApp\\my.app"); // open the file for reading
                StreamReader stream = new StreamReader(file);
                String line;
                try
                {
                    //Eliminiamo gli spazi dal serial
                    userSerial = userSerial.Trim();
                    int counter = 0;
                    while ((line = stream.ReadLine()) != null)
                    {
                        // Only the first line, the encrypted serial, is compared; after it counter
                        // is 1, so the remaining lines written by RegisterSoftware are read and
                        // ignored. A line that fails to decrypt also lands in the catch and
                        // deletes the file.
                        if (counter == 0) //Serial Number
                        {
                            line = StringCipher.Decrypt(line, "PASSPHRASE_PLACEHOLDER");
                            if (userSerial != line.Trim())
                            {
                                throw new Exception("Seriale non valido.");
                            }
                            counter++;
                        }
                    }
                    // With no connection the local match alone is accepted and 0 is returned; the
                    // machine binding is checked only when the probe succeeds.
                    if (CheckForInternetConnection())
                    {
                        WebClient client = new WebClient();
                        NameValueCollection data = new NameValueCollection();
                        data["Serial"] = StringCipher.Encrypt(userSerial.Trim(),"PASSPHRASE_PLACEHOLDER");
                        data["Software"] = StringCipher.Encrypt(SoftwareName.Trim(),"PASSPHRASE_PLACEHOLDER");
                        data["Version"] = StringCipher.Encrypt(version.Trim(), "PASSPHRASE_PLACEHOLDER");
                        data["MachineNumber"] = StringCipher.Encrypt(GetMachineID(), "PASSPHRASE_PLACEHOLDER");
                        var response = client.UploadValues("http://licensing.example/App/CheckSoftwareIntegrity", "POST", data);
                        // The reply is quoted Base64 text, so quotes are stripped before
                        // decrypting; any decrypted text lacking "::OK" is treated as the serial
                        // being in use on another machine.
                        if (!StringCipher.Decrypt(Encoding.ASCII.GetString(response).Replace("\"", ""), "PASSPHRASE_PLACEHOLDER").Contains("::OK"))
                        {
                            throw new Exception("Seriale in uso su un'altra macchina.");
                        }
                    }

                    stream.Close();
                    file.Close();
                    return 0;
                }
                catch
                {
                    stream.Close();
                    file.Close();
                    File.Delete(path + "\\MyApp\\my.app"); // delete the file
                    return 2;
                }
            }
            else
            {
                // A null or empty serial counts as invalid and also wipes the license file.
                File.Delete(path + "\\MyApp\\my.app"); // delete the file
                return 2;

            }

        }

        /// <summary>
        /// Returns four slots whose first is a status: "0" success, with [1] and [2] the first two
        /// "::-::"-separated reply fields and [3] the trimmed serial; "1" already active; "3" no
        /// connection; "4" any exception, with its message in [1]. Slots not set stay null.
        /// </summary>
        public static string[] RegisterSoftware(string ApplicationPath, string userSerial, String SoftwareName,string version)
        {
            string[] resp = new string[4]; 
            if (CheckForInternetConnection())
            {
                try
                {
                    WebClient client = new WebClient();
                    NameValueCollection data = new NameValueCollection();
                    data["Serial"] = StringCipher.Encrypt(userSerial.Trim(), "PASSPHRASE_PLACEHOLDER");
                    data["Software"] = StringCipher.Encrypt(SoftwareName.Trim(), "PASSPHRASE_PLACEHOLDER");
                    data["Version"] = StringCipher.Encrypt(version.Trim(), "PASSPHRASE_PLACEHOLDER");
                    data["MachineNumber"] = StringCipher.Encrypt(GetMachineID(), "PASSPHRASE_PLACEHOLDER");
                    data["OperativeSystem"] = StringCipher.Encrypt(GetMachineSO(), "PASSPHRASE_PLACEHOLDER");
                    var response = client.UploadValues("http://licensing.example/App/ActivateDesktopVersionAndCheckSoftware", "POST", data);
                    string responseString = Encoding.ASCII.GetString(response);
                    responseString = responseString.Replace("\"", "");
                    responseString = StringCipher.Decrypt(responseString, "PASSPHRASE_PLACEHOLDER");
                    if (responseString.Contains("::OK"))
                    {
                        resp[0] = "0";
                        // Example: a decrypted reply "A::-::B::-::OK" gives resp[1]="A"; removing
                        // up to and including the 5-character separator leaves "B::-::OK", so
                        // resp[2]="B". A reply with "::OK" but fewer than two separators makes
                        // IndexOf return -1, Substring throws, and the result is code "4".
                        resp[1] = responseString.Substring(0, responseString.IndexOf("::-::"));
                        responseString = responseString.Remove(0, responseString.IndexOf("::-::") + 5);
                        resp[2] = responseString.Substring(0, responseString.IndexOf("::-::"));
                        System.IO.Directory.CreateDirectory(ApplicationPath + "\\MyApp\\");
                        // AppendText adds to an existing file rather than replacing it, so
                        // checkSoftwareRegistration, which reads only the first line, keeps
                        // comparing against the serial from the earliest activation.
                        System.IO.StreamWriter file = System.IO.File.AppendText(ApplicationPath + "\\MyApp\\my.app");
                        file.WriteLine(StringCipher.Encrypt(userSerial.Trim(), "PASSPHRASE_PLACEHOLDER"));
                        file.WriteLine(StringCipher.Encrypt(resp[1],"PASSPHRASE_PLACEHOLDER"));
                        file.WriteLine(StringCipher.Encrypt(resp[2],"PASSPHRASE_PLACEHOLDER"));
                        file.Close();
                        DirectoryInfo dir = new DirectoryInfo(ApplicationPath + "\\MyApp\\");
                        // The attributes are OR-ed in, so the folder keeps its existing flags and
                        // becomes hidden and system as well.
                        dir.Attributes |= FileAttributes.Hidden | FileAttributes.System;
                        resp[3] = userSerial.Trim();
                        return resp; //ok
                    }
                    else
                    {
                        // Tested only when "::OK" is absent; any other reply becomes an exception
                        // and is reported as code "4" with its message.
                        if (responseString.Contains("ALLREADYACTIVE"))
                        {
                            resp[0] = "1";
                            return resp; //Seriale esistente                        
                        }
                        throw new Exception("Risposta dal server non coerente");
                    }
                }
                catch (Exception ex)
                {
                    resp[0] = "4";
                    resp[1] = ex.Message;
                    return resp;//errore generico
                }
            }
            else
            {
                resp[0] = "3";
                resp[1] = "Connessione a internet non disponibile";
                return resp; //connessione internet non disponibile
            }
        }

        /// <summary>
        /// Same exchange as the array overload, but the result is a semicolon-separated string:
        /// "0;first;second;serial" on success, "1;…" when already active, "2;message" on exception
        /// (not 4 as in the array form), "3;…" without connection. StringVersion is never read; it
        /// only selects this overload.
        /// </summary>
        public static string RegisterSoftware(string ApplicationPath, string userSerial, String SoftwareName, string version, Boolean StringVersion)
        {
            string res;
            if (CheckForInternetConnection())
            {
                try
                {
                    WebClient client = new WebClient();
                    NameValueCollection data = new NameValueCollection();
                    data["Serial"] = StringCipher.Encrypt(userSerial.Trim(), "PASSPHRASE_PLACEHOLDER");
                    data["Software"] = StringCipher.Encrypt(SoftwareName.Trim(), "PASSPHRASE_PLACEHOLDER");
                    data["Version"] = StringCipher.Encrypt(version.Trim(), "PASSPHRASE_PLACEHOLDER");
                    data["MachineNumber"] = StringCipher.Encrypt(GetMachineID(), "PASSPHRASE_PLACEHOLDER");
                    data["OperativeSystem"] = StringCipher.Encrypt(GetMachineSO(), "PASSPHRASE_PLACEHOLDER");
                    var response = client.UploadValues("http://licensing.example/App/ActivateDesktopVersionAndCheckSoftware", "POST", data);
                    string responseString = Encoding.ASCII.GetString(response);
                    responseString = responseString.Replace("\"", "");
                    responseString = StringCipher.Decrypt(responseString, "PASSPHRASE_PLACEHOLDER");
                    if (responseString.Contains("::OK"))
                    {
                        string[] resp = new string[4];
                        res = "0;";
                        resp[0] = responseString.Substring(0, responseString.IndexOf("::-::"));
                        responseString = responseString.Remove(0, responseString.IndexOf("::-::") + 5);
                        resp[1] = responseString.Substring(0, responseString.IndexOf("::-::"));
                        // Example: reply fields "A" and "B" with serial " X " produce "0;A;B;X".
                        res = res + resp[0]+";"+resp[1]+";"+userSerial.Trim();
                        System.IO.Directory.CreateDirectory(ApplicationPath + "\\MyApp\\");
                        System.IO.StreamWriter file = System.IO.File.AppendText(ApplicationPath + "\\MyApp\\my.app");
                        file.WriteLine(StringCipher.Encrypt(userSerial.Trim(),"PASSPHRASE_PLACEHOLDER"));
                        file.WriteLine(StringCipher.Encrypt(resp[0],"PASSPHRASE_PLACEHOLDER"));
                        file.WriteLine(StringCipher.Encrypt(resp[1],"PASSPHRASE_PLACEHOLDER"));
                        file.Close();
                        DirectoryInfo dir = new DirectoryInfo(ApplicationPath + "\\MyApp\\");
                        dir.Attributes |= FileAttributes.Hidden | FileAttributes.System;
                        return res; //ok
                    }
                    else
                    {
                        if (responseString.Contains("ALLREADYACTIVE"))
                        {
                            res = "1;Seriale già attivo";
                            return res; //Seriale esistente                        
                        }
                        throw new Exception("Risposta dal server non coerente");
                    }
                }
                catch (Exception ex)
                {
                    res = "2;"+ex.Message;
                    return res;//errore generico
                }
            }
            else
            {
                res = "3;Connessione a internet non disponibile";
                return res; //connessione internet non disponibile
            }
        }

        /// <summary>
        /// Version and product name are encrypted without trimming, unlike the other requests. The
        /// result is "0" with the text after the last "::-::" in [1] when the reply contains a
        /// separator, "1" for no update, "2" on exception, and "3" without connection.
        /// </summary>
        public static string[] checkUpdateDesktop(String userSerial, String version,String SoftwareName)
        {
            string[] res = new string[4];
            if (CheckForInternetConnection())
            {
                try
                {
                    WebClient client = new WebClient();
                    NameValueCollection data = new NameValueCollection();
                    data["Serial"] = StringCipher.Encrypt(userSerial.Trim(), "PASSPHRASE_PLACEHOLDER");
                    data["Version"] = StringCipher.Encrypt(version, "PASSPHRASE_PLACEHOLDER");
                    data["Software"] = StringCipher.Encrypt(SoftwareName, "PASSPHRASE_PLACEHOLDER");
                    var response = client.UploadValues("http://licensing.example/App/CheckVersionDesktop", "POST", data);
                    string responseString = Encoding.ASCII.GetString(response);
                    responseString = responseString.Replace("\"", "");
                    responseString = StringCipher.Decrypt(responseString, "PASSPHRASE_PLACEHOLDER");
                    if (responseString.Contains("::-::"))
                    {
                        res[0] = "0";
                        // Example: "x::-::y::-::2.1" yields "2.1", because LastIndexOf finds the
                        // final separator and adding 5 skips its length.
                        res[1] = (responseString.Substring(responseString.LastIndexOf("::-::") + 5));
                        return res; //Update disponibile
                    }
                    else
                    {
                        res[0] = "1";
                        res[1] = "Nessun aggiornamento disponibile";
                        return res; //Nessun update disponibile
                    }
                }
                catch (Exception ex)
                {
                    res[0] = "2";
                    res[1] = ex.Message;
                    return res; //Errore generico
                }

            }
            else
            {
                res[0] = "3";
                res[1] = "Connessione a internet non disponibile.";
                return res; //Internet assente
            }
        }

        /// <summary>
        /// Returns 0 when the reply contains "OK", 1 for any other reply, 2 on an exception during
        /// the request or decryption, and 3 without connection. The plain Contains test counts any
        /// reply holding that substring as success.
        /// </summary>
        public static int DetachSerial(String userSerial, String SoftwareName, String ApplicationPath)
        {
            if (CheckForInternetConnection())
            {
                try
                {
                    WebClient client = new WebClient();
                    NameValueCollection data = new NameValueCollection();
                    data["Serial"] = StringCipher.Encrypt(userSerial.Trim(), "PASSPHRASE_PLACEHOLDER");
                    data["Software"] = StringCipher.Encrypt(SoftwareName.Trim(),"PASSPHRASE_PLACEHOLDER");
                    var response = client.UploadValues("http://licensing.example/App/DetachSerialByUser", "POST", data);
                    string responseString = Encoding.ASCII.GetString(response);
                    responseString = responseString.Replace("\"", "");
                    responseString = StringCipher.Decrypt(responseString, "PASSPHRASE_PLACEHOLDER");
                    if (responseString.Contains("OK"))
                    {
                        try
                        {
                            // The whole MyApp folder is removed recursively; a failed delete, such
                            // as a missing folder, is ignored so a server-side detach still
                            // returns 0.
                            Directory.Delete(ApplicationPath + "\\MyApp", true);
                        }
                        catch
                        { }
                        return 0; //OK
                    }
                    else
                    {
                        return 1; //KO
                    }
                }
                catch
                {
                    return 2; //KO - Exception
                }
            }
            else
            {
                return 3; //KO - Internet Assente
            }
        }
 
        //Funzione che verifica la presenza di una connessione internet
        private static bool CheckForInternetConnection()
        {
            // The probe counts as online only if the licensing host answers a GET; any exception,
            // including DNS failure, timeout or an HTTP error status, returns false and sends
            // callers down their no-connection branch.
            try
            {
                using (WebClient client = new WebClient())
                using (client.OpenRead("http://licensing.example"))
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        //Recupera il serial number del processore
        private static String GetMachineID()
        {
            // The identifier concatenates the first processor's ID with the volume serial of drive
            // C:, so a CPU change or a reformatted C: gives the server a different value; with no
            // processor instances the CPU part stays empty.
            string cpuInfo = string.Empty;
            ManagementClass mc = new ManagementClass("win32_processor");
            ManagementObjectCollection moc = mc.GetInstances();

            foreach (ManagementObject mo in moc)
            {
                cpuInfo = mo.Properties["processorID"].Value.ToString();
                break;
            }
            String drive = "C";
            // The WMI path names win32_logicaldisk with deviceid "C:"; Get loads that instance
            // before its VolumeSerialNumber is read.
            ManagementObject dsk = new ManagementObject(@"win32_logicaldisk.deviceid=""" + drive + @":""");
            dsk.Get();
            string volumeSerial = dsk["VolumeSerialNumber"].ToString();

            return cpuInfo+volumeSerial;
        }

        //Recupera S.O. macchina
        private static string GetMachineSO()
        {
            string soinfo = string.Empty;
            ManagementClass mc = new ManagementClass("Win32_OperatingSystem");
            ManagementObjectCollection moc = mc.GetInstances();

            // Each iteration overwrites soinfo, so the Caption of the last instance returned wins;
            // with no instances the result is an empty string.
            foreach (ManagementObject mo in moc)
            {
                soinfo =mo.Properties["Caption"].Value.ToString();
            }

            return soinfo;

        }

              
    }
}
